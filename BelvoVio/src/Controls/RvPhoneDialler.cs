/*
 * Builds a phone dial pad control: a number display with a delete button, a keypad of 4 rows by 3
 * columns, and a call button, stacked in a three-row grid. The whole grid is rebuilt whenever the
 * binding context changes. Keypad presses append characters through the _enterNumber delegate,
 * which the display installs. The display label is two-way bound to PhoneNumberToDial. The call
 * button's command dials through PhoneDialler and reports each result to the parent via
 * CallMadeCommand. That same command is also published through MakeCallCommand, so a parent can
 * place calls itself.
 */
using System;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using System.Reactive.Disposables;
using Xamarin.Forms;
using BelvoVio.Converters;
using BelvoVio.Features.Phone;
using static System.StringExtensions;

namespace BelvoVio.Controls
{
    public class RvPhoneDialler : Grid
    {
        /// <summary>
        /// The parent binds a command here; it receives a CallInfo each time the dialer's call
        /// observable emits.
        /// </summary>
        public static readonly BindableProperty CallMadeCommandProperty = 
            BindableProperty.Create<RvPhoneDialler, ICommand>(p => p.CallMadeCommand, null, BindingMode.OneWay);
       
        //In-bound command from parent (passed through XAML)
        public ICommand CallMadeCommand
        {
            get { return (ICommand)GetValue(CallMadeCommandProperty); }
            set
            {
                // This equality check runs only for direct code assignments; bindings call
                // SetValue themselves and skip this setter.
                if (object.Equals(CallMadeCommand, value)) return;
                SetValue(CallMadeCommandProperty, value);
                OnPropertyChanged(nameof(CallMadeCommand));
            }
        }

        /// <summary>
        /// Payload passed to CallMadeCommand; this control fills Number, Started and Ended but
        /// leaves Name unset.
        /// </summary>
        public class CallInfo
        {
            public string Name { get; set; }
            public string Number { get; set; }
            public DateTime Ended { get; set; }
            public DateTime Started { get; set; }
        }

        /// <summary>
        /// OneWayToSource: the control writes its own call command here, and the binding copies it
        /// out to the parent.
        /// </summary>
        public static readonly BindableProperty MakeCallCommandProperty =
    BindableProperty.Create<RvPhoneDialler, ICommand>(p => p.MakeCallCommand, null, BindingMode.OneWayToSource);

        //Out-bound command to parent - this is the command that places the call
        public ICommand MakeCallCommand
        {
            get { return (ICommand)GetValue(MakeCallCommandProperty); }
            set
            {
                if (object.Equals(MakeCallCommand, value)) return;
                SetValue(MakeCallCommandProperty, value);
                OnPropertyChanged(nameof(MakeCallCommand));
            }
        }


        public static readonly BindableProperty PhoneDiallerProperty =
            BindableProperty.Create<RvPhoneDialler, IDialNumbers>(p => p.PhoneDialler, null, BindingMode.OneWay);

        /// <summary>
        /// Service that places the call; while it is null the call command returns without dialing.
        /// </summary>
        public IDialNumbers PhoneDialler
        {
            get { return (IDialNumbers)GetValue(PhoneDiallerProperty); }
            set
            {
                if (object.Equals(PhoneDialler, value)) return;
                SetValue(PhoneDiallerProperty, value);
                OnPropertyChanged(nameof(PhoneDialler));
            }
        }

        public static readonly BindableProperty UseSkypeProperty =
            BindableProperty.Create<RvPhoneDialler, bool>(p => p.UseSkype, false, BindingMode.OneWay);

        /// <summary>
        /// Passed unchanged as the second argument to IDialNumbers.Call.
        /// </summary>
        public bool UseSkype
        {
            get { return (bool)GetValue(UseSkypeProperty); }
            set
            {
                if (UseSkype==value) return;
                SetValue(UseSkypeProperty, value);
                OnPropertyChanged(nameof(UseSkype));
            }
        }

        public static readonly BindableProperty PhoneNumberToDialProperty =
            BindableProperty.Create<RvPhoneDialler, string>(p => p.PhoneNumberToDial, null, BindingMode.OneWay);

        /// <summary>
        /// Two-way bound to the display label, so keypad input lands here, and the call command
        /// falls back to it when executed without a parameter.
        /// </summary>
        public string PhoneNumberToDial
        {
            get { return (string)GetValue(PhoneNumberToDialProperty); }
            set
            {
                if (string.Equals(PhoneNumberToDial, value, System.StringComparison.Ordinal)) return;
                SetValue(PhoneNumberToDialProperty, value);
                OnPropertyChanged(nameof(PhoneNumberToDial));
            }
        }

        /// <summary>
        /// Rebuilds every child on each context change, so font size and the display subscription
        /// are recreated; the typed number survives because it lives in PhoneNumberToDial.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            //Clear collections
            if (BindingContext == null)
            {
                // Clearing a CompositeDisposable disposes its subscriptions; this happens only
                // when the context becomes null, so non-null changes add new subscriptions
                // alongside the earlier ones.
                _resources.Clear();
            }
            // Rebuilds the children and the row and column definitions on every context change.
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();

            // Requires Application.Current.MainPage to be set; its current width sizes the single
            // column and the keypad.
            var screenWidth = Xamarin.Forms.Application.Current.MainPage.Width;
            RowDefinitions.Add(new RowDefinition { Height = 65 }); //Phone No
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //Dial
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //Call Me
            ColumnDefinitions.Add(new ColumnDefinition { Width = screenWidth });
            Children.Add(CreatePhoneNumberDisplay(screenWidth)); //Phone No (Row 0)
            Children.Add(CreateDialPad(screenWidth)); //Dial pad (Row 1)
            // Children find their grid row through the Row attached property each one sets; the
            // display must exist before keys are pressed because it installs _enterNumber.
            Children.Add(CreateCallMeButton()); //Call Me (Row 2)

            ForceLayout();
        }

        private ImageButton CreateCallMeButton()
        {
            var callMeImageButton = new ImageButton
            {
                Source = "phone.png",
                BackgroundColor = Color.Transparent,
            };
            // Bottom row of the outer grid.
            callMeImageButton.SetValue(RowProperty, 2);

            callMeImageButton.Command = RxnCommand.Create((number) =>
            {
                // The parameter must be a string or null; null falls back to the typed number,
                // while executing with "555" dials 555 whatever the display shows.
                var phoneNumberToCall = (string)number ?? PhoneNumberToDial;
                if (phoneNumberToCall.IsNullOrWhitespace())
                    return;

                // Taken before dialing; Ended is read when the dialer's observable emits, so the
                // pair spans from dialing to that emission.
                var started = DateTime.Now;

                if (PhoneDialler == null) return;

                // Each value the returned observable emits produces one CallMadeCommand execution;
                // the emitted value itself is not used.
                PhoneDialler.Call(phoneNumberToCall, UseSkype).Subscribe(duration =>
                {
                    if (CallMadeCommand != null)
                        CallMadeCommand.Execute(new CallInfo
                        {
                            Number = phoneNumberToCall,
                            Started = started,
                            Ended = DateTime.Now,
                        });
                });
            });

            // Written via SetValue so the OneWayToSource binding publishes the new command to the
            // parent on every rebuild.
            SetValue(MakeCallCommandProperty, callMeImageButton.Command);

            return callMeImageButton;
        }

        readonly CompositeDisposable _resources = new CompositeDisposable();
        /// <summary>
        /// No-op until CreatePhoneNumberDisplay replaces it; key handlers read this field at press
        /// time, so they always reach the latest label.
        /// </summary>
        private Action<string> _enterNumber = _ => { };

        private StackLayout CreatePhoneNumberDisplay(double screenWidth)
        {
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var dialedNumber = new Label
            {
                FontSize = 40,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Text = "",
            };
            // The source is the control itself, keeping the label text and PhoneNumberToDial in
            // sync in both directions.
            dialedNumber.SetBinding(Label.TextProperty, new Binding { Source = this, Path = "PhoneNumberToDial", Mode = BindingMode.TwoWay });

            var deleteNumber = new Button
            {
                Text = "X",
                HorizontalOptions = LayoutOptions.End
            };

            deleteNumber.Clicked += (s, args) =>
            {
                // Drops the last character; nothing is removed when IsNullOrWhitespace reports
                // true.
                if (!dialedNumber.Text.IsNullOrWhitespace())
                    dialedNumber.Text = dialedNumber.Text.Substring(0, dialedNumber.Text.Length - 1);

                if (dialedNumber.Text != null && dialedNumber.Text.Length == 0)
                    dialedNumber.Text = "";

            };

            // The delete button's visibility follows the label's Text through NullToBoolConverter.
            deleteNumber.SetBinding(IsVisibleProperty, new Binding { Source = dialedNumber, Path = "Text", Converter = new NullToBoolConverter { NullIsTrue = false } });

            // The width estimate treats each character as FontSize / 1.4 units wide and reserves
            // one extra character.
            var ratio = 1.4;
            // Initial fit for a number already bound from PhoneNumberToDial; shrinks one point at
            // a time, never below 20.
            if (!dialedNumber.Text.IsNullOrWhitespace())
                while ((dialedNumber.Text.Length + 1) * dialedNumber.FontSize / ratio > (screenWidth - deleteNumber.Width) && (dialedNumber.FontSize > 20))
                    dialedNumber.FontSize--;

            // The subscription is added to _resources so it is disposed with the others when the
            // context becomes null.
            dialedNumber
                .OnReaction(x => x.Text)
                .Where(text => text != null)
                .UpdateUIWith(text =>
                {
                    // The font first grows toward 40 while a one-point-larger font still fits the
                    // space beside the delete button.
                    while (text.Length * (dialedNumber.FontSize + 1) / ratio < (screenWidth - deleteNumber.Width) && (dialedNumber.FontSize < 40))
                        dialedNumber.FontSize++;

                    // Then it shrinks toward 20 until the text fits. Example with 360 units free
                    // at size 40: 12 characters need 13 × 40 / 1.4 ≈ 371, so the font steps down
                    // to 38, where 13 × 38 / 1.4 ≈ 353 fits.
                    while ((text.Length + 1) * dialedNumber.FontSize / ratio > (screenWidth - deleteNumber.Width) && (dialedNumber.FontSize > 20))
                        dialedNumber.FontSize--;
                }
                ).Until().DisposedBy(_resources);

            // Appends rather than replaces; the two-way binding then carries the new text to
            // PhoneNumberToDial.
            _enterNumber = number => { dialedNumber.Text += number; };
            stackLayout.Children.Add(dialedNumber);
            stackLayout.Children.Add(deleteNumber);
            return stackLayout;
        }

        /// <summary>
        /// Lays out the 12 key strings left to right, three per row; the final empty key leaves row
        /// 3, column 2 blank.
        /// </summary>
        private Grid CreateDialPad(double screenWidth)
        {
            var dialPad = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Middle row of the outer grid.
            dialPad.SetValue(RowProperty, 1);


            var colNumber = 3;
            var colCount = 0;
            var rowCount = 0;


            // Columns are screenWidth / 3.9 wide on iOS and screenWidth / 3.1 elsewhere; at a
            // width of 360 that is about 92 or 116 per column.
            if (Device.OS == TargetPlatform.iOS)
            {
                dialPad.ColumnDefinitions.Add(new ColumnDefinition { Width = screenWidth / 3.9 });
                dialPad.ColumnDefinitions.Add(new ColumnDefinition { Width = screenWidth / 3.9 });
                dialPad.ColumnDefinitions.Add(new ColumnDefinition { Width = screenWidth / 3.9 });
            }
            else
            {
                dialPad.ColumnDefinitions.Add(new ColumnDefinition { Width = screenWidth / 3.1 });
                dialPad.ColumnDefinitions.Add(new ColumnDefinition { Width = screenWidth / 3.1 });
                dialPad.ColumnDefinitions.Add(new ColumnDefinition { Width = screenWidth / 3.1 });
            }

            //Order based on old iphone dial pad
            var alphaNumeric = new[] { " ", "ABC", "DEF", "GHI", "JKL", "MNO", "PQRS", "TUV", "WXYZ", " ", " ", " " };

            // f indexes alphaNumeric in step with key position, so key "2" at position 1 gets
            // "ABC", and "+" and "0" get a blank caption.
            int f = 0;
            foreach (var key in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "+", "0", "" })
            {
                var stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0
                };


                // This button's command appends its key through _enterNumber on every platform.
                var animatedButton = new AnimatedButton
                {
                    CommandParameter = key,
                    Command = new Command(k => _enterNumber((string)k))
                };


                // Wraps to the next row after three keys, so "4" starts row 1 and "+" starts row
                // 3.
                if (colCount >= colNumber)
                {
                    colCount = 0;
                    rowCount++;
                }

         
                // The empty key adds no view but still advances the column and the caption index.
                if (key == "")
                {
                    colCount++;
                    f=f+1;
                }
                else
                {


                    // A row is added only when a key lands in column 0, giving four rows of height
                    // 60.
                    if (colCount == 0)
                        dialPad.RowDefinitions.Add(new RowDefinition { Height = 60 });

                    var button = new Button
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };

                    // On Android, a plain Button fills the cell beneath the animated key.
                    if (Device.OS == TargetPlatform.Android)
                    {
                        dialPad.Children.Add(button, colCount, rowCount);
                    }

                    if (Device.OS == TargetPlatform.iOS)

                    {
                        // On iOS, a 60×60 button with radius 30 draws a circle outline; its
                        // Clicked handler also appends the key.
                        var circle = new Button()
                        {
                            WidthRequest = 60,
                            HeightRequest = 60,
                            BorderColor = Color.Black,
                            BorderRadius = 30,
                            BorderWidth = 1,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center
                        };
                        circle.Clicked += (sender, args) =>
                        {
                            _enterNumber(key);
                        };
                        dialPad.Children.Add(circle, colCount, rowCount);
                    }

                    var label = new Label
                    {
                        Text = key,
                        FontSize = 25,
                        Margin = 0,
                        TextColor = Color.Black,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Center
                    };

                    // For this key list f stays below 12, so each key gets a caption label.
                    if (f < alphaNumeric.Length)
                    {
                        var alpha = new Label
                        {
                            Text = alphaNumeric[f],
                            FontSize = 10,
                            Margin = 0,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.Start
                        };

                        if (Device.OS == TargetPlatform.iOS)
                        {
                            // On iOS, an empty spacer label is inserted above the digit.
                            stackLayout.Children.Add( new Label{Margin=3, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center});
                        }
                        if (Device.OS == TargetPlatform.Android)
                        {
                            label.Margin = 0;
                            alpha.Margin = 0;
                        }

                        stackLayout.Children.Add(label);
                        stackLayout.Children.Add(alpha);

                        // The digit and its caption are stacked as the animated button's content.
                        animatedButton.Content = stackLayout;
                    }
                    else
                        dialPad.Children.Add(label, colCount, rowCount);

                    // Added after any platform button, so it is drawn on top in the same cell.
                    dialPad.Children.Add(animatedButton, colCount, rowCount);
                    colCount++;
                    f++;
                }
            }


            return dialPad;
        }
    }
}
