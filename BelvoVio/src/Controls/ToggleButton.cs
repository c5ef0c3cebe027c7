/*
 * A tappable toggle control built as a ContentView: a one-cell Grid stacks an optional outlined
 * Frame, an Image and a centered Label. Bindable properties hold the text, command, checked state,
 * images and colors, while plain fields hold the border and toggle-off settings. The visual tree
 * is not built in the constructor but in Initialize, which OnParentSet calls, so settings read
 * only there must be assigned before the control gets a parent. Reactive subscriptions then keep
 * the label text, backgrounds, image and text color in step with Text and Checked. A tap updates
 * Checked and then runs Command.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Features.Composition;
using Xamarin.Forms;
using static BelvoVio.AppConst;

namespace BelvoVio.Controls
{
    public class ToggleButton : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create((ToggleButton p) => p.Text, null);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create((ToggleButton p) => p.Command, null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create((ToggleButton p) => p.CommandParameter, null);
        /// <summary>
        /// Binds TwoWay by default, so the value a tap assigns flows back to a bound source without
        /// the binding having to ask for it.
        /// </summary>
        public static BindableProperty CheckedProperty = BindableProperty.Create((ToggleButton x) => x.Checked, false, BindingMode.TwoWay);
        public static readonly BindableProperty AnimateProperty = BindableProperty.Create((ToggleButton p) => p.Animate, false);
        public static readonly BindableProperty CheckedImageProperty = BindableProperty.Create((ToggleButton p) => p.CheckedImage, null);
        public static readonly BindableProperty UnCheckedImageProperty = BindableProperty.Create((ToggleButton p) => p.UnCheckedImage, null);
        /// <summary>
        /// SelectedRed comes from the static AppConst import. It is both the checked background and
        /// the unchecked text color when UnCheckedTextColor is null.
        /// </summary>
        public static readonly BindableProperty CheckedColorProperty = BindableProperty.Create((ToggleButton p) => p.CheckedColor, SelectedRed);
        public static readonly BindableProperty UnCheckedTextColorProperty = BindableProperty.Create((ToggleButton p) => p.UnCheckedTextColor, null);
        public static readonly BindableProperty UnCheckedColorProperty = BindableProperty.Create((ToggleButton p) => p.UnCheckedColor, defaultValue: Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(double), typeof(Button), 0.0);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create("BorderRadius", typeof(int), typeof(Button), 5);
        /// <summary>
        /// A public field rather than a bindable property. Initialize reads only its FontSize,
        /// once, when it builds the label.
        /// </summary>
        public Font Font = AppTheme.Buttons.Font;

        /// <summary>
        /// Both are null until Initialize runs, and each later Initialize replaces them with new
        /// instances.
        /// </summary>
        Image _toggleImage;
        Label _label;
        /// <summary>
        /// These backing fields are not bindable. BorderColor and BorderShadow are read once in
        /// Initialize, so a change made after that does not alter the current Frame.
        /// </summary>
        double borderWidth;
        Color? borderColor;
        bool shadow;
        bool canToggleOff;

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                // string.Equals treats two nulls as equal, so assigning null to a null Text
                // returns early and raises no change notification.
                if (string.Equals(Text, value))

                    return;

                SetValue(TextProperty, value);

                OnPropertyChanged("Text");
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                if (Equals(Command, value))

                    return;

                SetValue(CommandProperty, value);

                OnPropertyChanged("Command");
            }
        }

        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                if (Equals(CommandParameter, value))

                    return;

                SetValue(CommandParameterProperty, value);

                OnPropertyChanged("CommandParameter");
            }
        }

        public bool Checked
        {
            get
            {
                return (bool)GetValue(CheckedProperty);
            }
            set
            {
                // A change here is what the Checked reaction in Initialize observes to repaint the
                // backgrounds, image and label colors.
                if (Checked == value)

                    return;

                SetValue(CheckedProperty, value);

                OnPropertyChanged("Checked");
            }
        }

        public bool Animate
        {
            get
            {
                return (bool)GetValue(AnimateProperty);
            }
            set
            {
                if (Animate == value)

                    return;

                SetValue(AnimateProperty, value);

                OnPropertyChanged("Animate");
            }
        }

        public ImageSource CheckedImage
        {
            get
            {
                return (ImageSource)GetValue(CheckedImageProperty);
            }
            set
            {
                if (Equals(CheckedImage, value))

                    return;

                SetValue(CheckedImageProperty, value);

                OnPropertyChanged("CheckedImage");
            }
        }

        public ImageSource UnCheckedImage
        {
            get
            {
                return (ImageSource)GetValue(UnCheckedImageProperty);
            }
            set
            {
                if (Equals(UnCheckedImage, value))

                    return;

                SetValue(UnCheckedImageProperty, value);

                OnPropertyChanged("UnCheckedImage");
            }
        }

        public Color CheckedColor
        {
            get
            {
                return (Color)GetValue(CheckedColorProperty);
            }
            set
            {
                if (CheckedColor == value)

                    return;

                SetValue(CheckedColorProperty, value);

                OnPropertyChanged("CheckedColor");
            }
        }

        public Color? UnCheckedTextColor
        {
            get
            {
                return (Color?)GetValue(UnCheckedTextColorProperty);
            }
            set
            {
                // Nullable comparison: null equals null, and null never equals a set color.
                if (UnCheckedTextColor == value)

                    return;

                SetValue(UnCheckedTextColorProperty, value);

                OnPropertyChanged("UnCheckedTextColor");
            }
        }

        public Color UnCheckedColor
        {
            get
            {
                return (Color)GetValue(UnCheckedColorProperty);
            }
            set
            {
                if (UnCheckedColor == value)

                    return;

                SetValue(UnCheckedColorProperty, value);

                OnPropertyChanged("UnCheckedColor");
            }
        }

        public double BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                if (borderWidth == value)

                    return;

                borderWidth = value;

                OnPropertyChanged("BorderWidth");
            }
        }

        /// <summary>
        /// Any non-null value makes Initialize add an outlined Frame behind the image and label.
        /// Null means no frame.
        /// </summary>
        public Color? BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                if (BorderColor == value)

                    return;

                borderColor = value;

                OnPropertyChanged("BorderColor");
            }
        }

        /// <summary>
        /// Only takes effect when BorderColor is non-null, since it feeds the Frame's HasShadow.
        /// </summary>
        public bool BorderShadow
        {
            get
            {
                return shadow;
            }
            set
            {
                if (shadow == value)

                    return;

                shadow = value;

                OnPropertyChanged("BorderShadow");
            }
        }

        /// <summary>
        /// True (set by the constructor) gives an ordinary on/off toggle. False makes the button
        /// latch on once tapped.
        /// </summary>
        public bool CanToggleOff
        {
            get
            {
                return canToggleOff;
            }
            set
            {
                if (canToggleOff == value)

                    return;

                canToggleOff = value;

                OnPropertyChanged("CanToggleOff");
            }
        }

        /// <summary>
        /// Only sets the toggle default. Children, subscriptions and gesture handlers are created
        /// later, when a parent is set.
        /// </summary>
        public ToggleButton()
        {
            CanToggleOff = true;
        }

        void Initialize()
        {
            // The single star row and column put every child in the same cell. The order of Add
            // calls therefore decides stacking: frame at the back, then image, then label on top.
            var grid = new Grid { Padding = 2 };
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.CenterAndExpand;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            if (BorderColor != null)
            {
                grid.Children.Add(new Frame
                {
                    OutlineColor = BorderColor.GetValueOrDefault(),
                    HasShadow = BorderShadow,
                    VerticalOptions = HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                });
            }

            _toggleImage = new Image();

            grid.Children.Add(_toggleImage);

            // The initial color follows the same rule as the Checked reaction. Unchecked with
            // UnCheckedTextColor null gives CheckedColor (SelectedRed by default); checked gives
            // White.
            _label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Font.FontSize,
                TextColor = !Checked ? UnCheckedTextColor ?? CheckedColor : Color.White
            };

            grid.Children.Add(_label);

            // Pushes Text into the label on the UI scheduler. A null Text is shown as an empty
            // string.
            this.OnReaction(p => p.Text, true, RxRvApp.UIScheduler).Do(a => _label.Text = a ?? "").Until();

            // Example: with default colors, Checked true gives a SelectedRed grid, CheckedImage
            // and white text. Checked false gives a Color.Default grid, UnCheckedImage and
            // SelectedRed text. The label background copies the grid background so the two match.
            this.OnReaction(p => p.Checked, true, RxRvApp.UIScheduler).Do(ckd =>
            {
                grid.BackgroundColor = ckd ? CheckedColor : UnCheckedColor;
                _toggleImage.Source = ckd ? CheckedImage : UnCheckedImage;
                _label.TextColor = !ckd ? UnCheckedTextColor ?? CheckedColor : Color.White;
                _label.BackgroundColor = grid.BackgroundColor;
            }).Until();

            var tapped = new Action<View>(_ =>
            {
                // With CanToggleOff false, a tap checks an unchecked button and leaves a checked one
                // checked; the command below runs either way. Checked is assigned before Execute,
                // so the command and any TwoWay binding already see the new value.
                Checked = CanToggleOff ? !Checked : true;
                // A null Command is skipped. Execute is called directly with CommandParameter,
                // without consulting CanExecute.
                if (Command != null) Command.Execute(CommandParameter);
            });

            // The same action goes on the grid and on the label, which sits on top and fills the
            // cell's width, so a tap on the text also toggles.
            grid.GestureRecognizers.Add(new TapGestureRecognizer(tapped));
            _label.GestureRecognizers.Add(new TapGestureRecognizer(tapped));

            // Animate is read once here, so it must be set before the control gets a parent. The
            // subscription watches this control's own BackgroundColor, not the grid's.
            if (Animate)
            {
                this.OnReaction(RxRvApp.UIScheduler, p => p.BackgroundColor)
                    .Do(_ =>
                    {
                        // Both 350 ms linear fades are started without awaiting, one right after
                        // the other.
                        this.FadeTo(0.2, 350, Easing.Linear);
                        this.FadeTo(1, 350, Easing.Linear);
                    }).Until();
            }

            // Assigning Content replaces whatever tree an earlier Initialize call built.
            Content = grid;
        }

        /// <summary>
        /// Runs on every parent change. Each run calls Initialize, which builds a new tree and adds
        /// another set of subscriptions and tap handlers.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            Initialize();
        }
    }
}
