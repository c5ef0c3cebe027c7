/*
 * A segmented control made of a horizontal row of ToggleButtons, with one button for each entry in
 * Segments. Tapping a button sets SelectedSegment and then runs SelectionChangedCommand with that
 * segment. The buttons are rebuilt whenever Segments or StringOveride changes. A change to
 * SelectedSegment only changes which existing button is checked. A segment's label comes from a
 * non-blank StringOveride entry if there is one, or else from the segment's ToString with
 * underscores turned into spaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BelvoVio.Features.Composition;
using Xamarin.Forms;


namespace BelvoVio.Controls
{
    public class RvSegmentedButtons : ContentView
    {
        /// <summary>
        /// All buttons share one command; each button's CommandParameter tells SelectSegment which
        /// segment was tapped.
        /// </summary>
        private readonly Command _clickedCommand;
        private readonly StackLayout _layout;
        
        /// <summary>
        /// The default tint equals the control's own background colour. With Padding 1 and Spacing
        /// 1, that colour shows as thin lines around and between the white buttons.
        /// </summary>
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create<RvSegmentedButtons, Color?>(p => p.TintColor, AppConst.SelectedRed, BindingMode.OneWay);

        public static readonly BindableProperty SelectedSegmentProperty =
            BindableProperty.Create<RvSegmentedButtons, object>(p => p.SelectedSegment, null, BindingMode.TwoWay, propertyChanged: (bindable, value, selectSegment) =>
                {
                    // A null selection is ignored, which leaves the previously checked button
                    // checked.
                    if (selectSegment == null)
                    { return; }

                    var segButtons = bindable as RvSegmentedButtons;
                    // Buttons are matched by Equals on CommandParameter, so selecting a value that
                    // has no segment changes nothing.
                    var button = segButtons._layout.Children.OfType<ToggleButton>()
                                         .FirstOrDefault(b => b.CommandParameter.Equals(selectSegment));
                    if (button == null)
                    {
                        return;
                    }
                    segButtons.MarkAsSelected(button);
                });

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create<RvSegmentedButtons, ICommand>(p => p.SelectionChangedCommand, null, BindingMode.OneWay);

        public static readonly BindableProperty SegmentsProperty =
            BindableProperty.Create<RvSegmentedButtons, object[]>(p => p.Segments, new object[0], BindingMode.OneWay, propertyChanged: 
                (bindable, value, segments) =>
            {
                var segmentedButtons = bindable as RvSegmentedButtons;
                
                // Old buttons are always discarded; a null Segments value leaves the row empty.
                segmentedButtons._layout.Children.Clear();

                if (segments != null)
                {
                    foreach (var segment in segments) segmentedButtons.CreateAndAddSegment(segment);
                }
            });

        /// <summary>
        /// Maps segment values to display text that replaces their ToString form.
        /// </summary>
        public static readonly BindableProperty StringOverideProperty =
            BindableProperty.Create<RvSegmentedButtons,Dictionary<object,string>>(p => p.StringOveride, null, BindingMode.OneWay);

        public RvSegmentedButtons()
        {
            // The row copies this view's VerticalOptions and HorizontalOptions only once, at
            // construction, so later changes to them are not passed on.
            _layout = new StackLayout {HeightRequest = 30,
                                       Orientation = StackOrientation.Horizontal, VerticalOptions = VerticalOptions, HorizontalOptions = HorizontalOptions,
                                       Spacing = 1};
            Padding = 1;
            BackgroundColor = AppConst.SelectedRed;
            Content = _layout;
            _clickedCommand = new Command(SelectSegment);
        }

        public Color? TintColor
        {
            get { return (Color) GetValue(TintColorProperty); }
            set
            {
                // Each setter returns early on an equal value, so no change notification or
                // rebuild runs.
                if (TintColor == value)
                {
                    return;
                }
                SetValue(TintColorProperty, value);
                OnPropertyChanged();
            }
        }

        public object SelectedSegment
        {
            get { return GetValue(SelectedSegmentProperty); }
            set
            {
                if (Equals(SelectedSegment, value))
                {
                    return;
                }

                SetValue(SelectedSegmentProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand SelectionChangedCommand
        {
            get { return (ICommand) GetValue(SelectionChangedCommandProperty); }
            set
            {
                if (Equals(SelectionChangedCommand, value))
                {
                    return;
                }

                SetValue(SelectionChangedCommandProperty, value);
                OnPropertyChanged();
            }
        }


        public object[] Segments
        {
            get { return (object[]) GetValue(SegmentsProperty); }
            set
            {
                if (Equals(Segments, value))
                {
                    return;
                }
                SetValue(SegmentsProperty, value);
                OnPropertyChanged();
            }
        }

        public Dictionary<object, string> StringOveride
        {
            get { return (Dictionary<object, string>) GetValue(StringOverideProperty); }
            set
            {
                if (Equals(StringOveride, value))
                {
                    return;
                }
                
                SetValue(StringOverideProperty, value);
                OnPropertyChanged();
            }
        }


        protected override void OnPropertyChanged(string propertyName = null)
        {
            // Every property change, including inherited ones, invalidates and re-lays out the
            // children.
            InvalidateLayout();
            UpdateChildrenLayout();
            // SetValue reports the bindable property's name here, so a binding that updates
            // StringOveride also rebuilds. This branch skips base, so no change is forwarded for
            // that name.
            if (propertyName == "StringOveride")
            {
                _layout.Children.Clear();

                if (Segments != null)
                {
                    foreach (var segment in Segments) CreateAndAddSegment(segment);
                }
            }
            else
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        private void CreateAndAddSegment(object segment)
        {
            // Reads the current SelectedSegment, so a selection set before Segments still comes
            // out checked when the buttons are built.
            var isSelected = segment.Equals(SelectedSegment);
            
            var stringOverride = "";
            if (StringOveride != null && StringOveride.ContainsKey(segment))
            {
                stringOverride = StringOveride[segment];
            }
            // Text example: with no override, segment Not_Set shows "Not Set". A selected button
            // gets the tint as its background, while the others stay white.
            var segmentButton = new ToggleButton
                                {
                                    Text = (stringOverride.IsNullOrWhitespace() ? segment.ToString().Replace('_', ' ') : stringOverride),
                                    BackgroundColor = isSelected ? (Color)TintColor : Color.White, 
                                    CheckedColor = TintColor ?? AppTheme.Buttons.Foreground, 
                                    UnCheckedColor = Color.White, BorderColor = Color.White,
                                    Command = _clickedCommand, Checked = isSelected,
                                    CommandParameter = segment, CanToggleOff = false,
                                    VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.Fill
                                };

            _layout.Children.Add(segmentButton);
        }

        /// <summary>
        /// Setting SelectedSegment triggers the property callback that checks the tapped button,
        /// and only then is the outer command run.
        /// </summary>
        private void SelectSegment(object segment)
        {
            SelectedSegment = segment;

            if (SelectionChangedCommand != null)
            {
                SelectionChangedCommand.Execute(segment);
            }
        }

        /// <summary>
        /// Every button is unchecked before one is checked, so at most one stays checked. The cast
        /// holds because CreateAndAddSegment is the only code that adds children.
        /// </summary>
        private void MarkAsSelected(ToggleButton selected)
        {
            foreach(var child in _layout.Children)
            {
                ((ToggleButton)child).Checked = false;
            }
            selected.Checked = true;
        }
    }
}
