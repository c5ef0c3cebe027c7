/*
 * Builds a collapsible card: a Grid whose first row is a 40-unit tappable header with a bold title
 * and a +/– marker, whose second row holds content shown only while IsOpen is true, and whose
 * third row is a 1-unit divider. Tapping the header flips IsOpen. A reaction set up at the end of
 * the constructor then rewrites the marker, resizes the content row and toggles the visibility of
 * every child whose Id is not in TitleIds. A second reaction copies Title into the header's title
 * label, and any property change re-runs child layout.
 */
using MelnoMex.Common.Client.Reactive;
using MelnoMex.BelvoVio.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Children added to the card after construction are not in TitleIds, so the IsOpen reaction
    /// hides them whenever the card is closed.
    /// </summary>
    public class RvCard : Grid
    {
        /// <summary>
        /// Defaults to false, so a new card starts closed, with a zero-height content row and a +
        /// marker.
        /// </summary>
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create<RvCard, bool>(p => p.IsOpen,
            false, BindingMode.OneWay);

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set
            {
                // Setting the current value returns early, so it raises no change notification and
                // causes no re-layout.
                if (IsOpen == value)
                    return;
                SetValue(IsOpenProperty, value);
                OnPropertyChanged("IsOpen");
            }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create<RvCard, string>(p => p.Title, null,
            BindingMode.OneWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                // The comparison is ordinal, so titles that differ only in case still count as a
                // change.
                if (String.Equals(Title, value, StringComparison.Ordinal))
                    return;
                SetValue(TitleProperty, value);
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Every property change re-lays out the children and invalidates the layout, so row height
        /// and visibility changes take effect. This includes changes from the setters here and from
        /// the constructor's TitleIds assignment.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            UpdateChildrenLayout();
            InvalidateLayout();
        }

        /// <summary>
        /// Holds the Ids of children that stay visible regardless of IsOpen: the header grid plus
        /// the platform-specific border and fill views.
        /// </summary>
        private List<Guid> _titleIds;
        private List<Guid> TitleIds
        {
            get { return _titleIds; }
            set
            {
                if (Equals(TitleIds, value))
                    return;
                _titleIds = value;
                OnPropertyChanged("TitleIds");
            }
        }

        private Grid _titleRowGrid;
        /// <summary>
        /// Exposes the header grid built in the constructor.
        /// </summary>
        public Grid _titleRow
        {
            get { return _titleRowGrid; }
            set
            {
                if (Equals(_titleRowGrid, value))
                    return;
                _titleRowGrid = value;
                OnPropertyChanged("_titleRow");
            }
        }

        public RvCard()
        {
            TitleIds = new List<Guid>();
            // Row 0 is the fixed 40-unit header.
            RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(40)
            });
            // Row 1 is the content row: Auto when open, 0 when closed. IsOpen still has its false
            // default here, so the row starts at 0.
            RowDefinitions.Add(new RowDefinition
            {
                Height = IsOpen
                    ? new GridLength(1, GridUnitType.Auto)
                    : new GridLength(0)
            });
            // Row 2 is the 1-unit divider.
            RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1)
            });

            RowSpacing = 0;

            var topBorder = new BoxView
            {
                BackgroundColor = AppConst.LightestGray
            };

            var bottomBorder = new BoxView
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 0, 0, 1)
            };

            // The fill sits in row 1 and is listed in TitleIds, so it keeps IsVisible when closed
            // but still collapses with the row's zero height.
            var backgroundFill = new BoxView
            {
                BackgroundColor = Color.FromRgb(250, 250, 250),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            backgroundFill.SetValue(Grid.RowProperty, 1);

            var titleRow = new Grid
            {
                BackgroundColor = Color.White
            };

            // The star column gives the title all remaining width, and the Auto column sizes
            // itself to the marker.
            titleRow.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            titleRow.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });

            TitleIds.Add(titleRow.Id);

            var title = new Label
            {
                Margin = new Thickness(10, 0),
                Text = Title,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            title.SetValue(Grid.ColumnProperty, 0);

            // The marker text must stay exactly "+" or "–" (an en dash), because the IsOpen
            // reaction finds the marker by those two strings.
            var openOrShut = new Label
            {
                Margin = new Thickness(10, 0),
                Text = IsOpen ? "–" : "+",
                TextColor = AppConst.SelectedRed,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End
            };
            openOrShut.SetValue(Grid.ColumnProperty, 1);

            var titleTapped = new TapGestureRecognizer();
            // A tap anywhere in the header toggles IsOpen, and the setter's change notification
            // drives the reaction below.
            titleTapped.Tapped += (s, e) =>
            {
                IsOpen = !IsOpen;
            };
            titleRow.GestureRecognizers.Add(titleTapped);

            var innerBottomBorder = new BoxView
            {
                Color = AppConst.LightestGray,
                BackgroundColor = AppConst.LightestGray,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            innerBottomBorder.SetValue(Grid.RowProperty, 2);

            titleRow.Children.Add(title);
            titleRow.Children.Add(openOrShut);

            // Non-iOS gets a single divider in row 2. iOS instead gets a top border, a white
            // bottom border and a light fill behind row 1. Either way, the added views go into
            // TitleIds so that collapsing leaves them visible.
            if (Device.OS != TargetPlatform.iOS)
            {
                Children.Add(innerBottomBorder);
                TitleIds.Add(innerBottomBorder.Id);
            }
            else
            {
                Children.Add(topBorder);
                Children.Add(bottomBorder);
                Children.Add(backgroundFill);

                TitleIds.Add(topBorder.Id);
                TitleIds.Add(bottomBorder.Id);
                TitleIds.Add(backgroundFill.Id);
            }
           
            // The header is added after the border views, so it is drawn above them in row 0.
            Children.Add(titleRow);

            _titleRow = titleRow;

            if (Children == null || Children.Count == 0)
                return;

            // With initial: true, the handler also runs for the starting value, which syncs the
            // marker, row height and visibility with the constructed state.
            this
                .OnReaction(p => p.IsOpen, initial: true, scheduler: RxRvApp.UIScheduler)
                .Do(current =>
                {
                    // update the open/close symbols
                    Children
                        .OfType<Grid>()
                        .SelectMany(c => c.Children.OfType<Label>())
                        .ForEach(b => {
                            // Only labels whose text is exactly a marker symbol are rewritten, so
                            // the title label is left alone unless its own text is "+" or "–".
                            if (b.Text == "+" || b.Text == "–"){
                                b.Text = IsOpen ? "–" : "+";
                            }
                        });

                    // hide row contents when needed
                    if (RowDefinitions.Count > 0 && RowDefinitions[1] != null)
                    {
                        try
                        {
                            // Closing sets row 1 to height 0 and hides each non-header child.
                            // Opening sets it to Auto, so the row grows to fit its visible
                            // content.
                            RowDefinitions[1].Height = IsOpen
                                ? new GridLength(1, GridUnitType.Auto)
                                : new GridLength(0);

                            foreach (var b in Children)
                            {
                                // Header and border views are skipped, so the header stays visible
                                // and tappable while the card is closed.
                                if (TitleIds.Contains(b.Id))
                                    continue;
                                b.IsVisible = IsOpen;
                            }
                        }
                        catch (NullReferenceException)
                        {
                        }
                    }
                })
                .Until();

            // Pushes Title into the first Label found inside a child Grid. The header is the only
            // Grid the constructor adds, and the title is its first child, so this normally
            // reaches the title label.
            this
                .OnReaction(p => p.Title, initial: true, scheduler: RxRvApp.UIScheduler)
                .Do(current =>
                {
                    // update the title
                    var label = Children
                        .OfType<Grid>()
                        .SelectMany(c => c.Children.OfType<Label>())
                        .FirstOrDefault();

                    if (label != null)
                    {
                        label.Text = Title;
                    }
                })
                .Until();

        }
    }
}
