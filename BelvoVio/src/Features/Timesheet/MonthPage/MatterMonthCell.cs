/*
 * Builds the 70-unit-high list cell for one matter's line in the month view, filled entirely by
 * data bindings to a MatterMonthCellModel. A three-column grid holds a round coloured badge with
 * the matter's type initial on the left, a stacked file number, client and category/title in the
 * flexible middle, and units and fees on the right. Nested paths such as
 * TimeslipsForMatter.FileNumber read through a property of the bound model rather than from the
 * model itself.
 */
using Xamarin.Forms;
using BelvoVio.Controls;

namespace BelvoVio.Features.Timesheet.MonthPage
{
    public class MatterMonthCell : ViewCell
    {
        public MatterMonthCell()
        {
            Height = 70;

            var bold = AppConst.Bold;
            var headingColor = AppConst.SelectedRed;

            // Auto, star, auto: the badge and the figures take only the width they need, and the
            // middle text column absorbs the rest and truncates when space runs out.
            var content = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 5),
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                },
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    }
                }
            };

            // Fixed 40×40 cell so the badge and its letter overlap in one square.
            var innerContent = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(40)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40)}
                },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            // No column is set, so this badge lands in column 0 by default.
            innerContent.SetValue(Grid.RowProperty, 0);

            // A radius of 20, half the 40-unit side, makes the box a full circle.
            var icon = new CustomBoxViewCircle
            {
                CornerRadius = 20,
            };

            // Both the background and fill colour follow IconColor, so the circle shows one solid
            // colour whichever property the custom view draws.
            icon.SetBinding(VisualElement.BackgroundColorProperty, nameof(MatterMonthCellModel.IconColor));
            icon.SetBinding(BoxView.ColorProperty, nameof(MatterMonthCellModel.IconColor));

            var barText = new Label
            {
                FontSize = Device.OS == TargetPlatform.Windows ? 30 : Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };

            barText.SetBinding(Label.TextProperty, nameof(MatterMonthCellModel.TypeInitial));

            innerContent.Children.Add(icon);
            innerContent.Children.Add(barText);

            var matter = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = headingColor,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                Style = bold,
                FontAttributes = FontAttributes.Bold,
            };

            matter.SetBinding(Label.TextProperty, "TimeslipsForMatter.FileNumber");

            var client = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = 0,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
            };

            client.SetBinding(Label.TextProperty, "TimeslipsForMatter.Client");

            var truncatedLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Margin = 0,
                BackgroundColor = Color.Transparent,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = AppConst.BackgroundGrey,
            };
            truncatedLabel.SetBinding(Label.TextProperty, nameof(MatterMonthCellModel.CategoryAndTitle));

            var actions = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0),
            };

            // Column 2 is the right-hand auto column; the margin keeps the figures off the text
            // beside them.
            actions.SetValue(Grid.ColumnProperty, 2);

            var units = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = headingColor,
            };
            units.SetBinding(Label.TextProperty, nameof(MatterMonthCellModel.UnitsDisplay));
            var fees = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            };
            fees.SetBinding(Label.TextProperty, nameof(MatterMonthCellModel.FeesDisplay));
            fees.SetBinding(Label.IsVisibleProperty, nameof(MatterMonthCellModel.ShowFees));
            actions.Children.Add(units);
            // IsVisible is read once here, while the cell is built; later ShowFees changes flip
            // visibility through the binding but never add or remove the label from actions.
            if (fees.IsVisible) actions.Children.Add(fees);

            var matterDetails = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Spacing = 0,
            };

            // Column 1 is the star column, so all three text lines share the remaining width.
            matterDetails.SetValue(Grid.ColumnProperty, 1);

            matterDetails.Children.Add(matter);
            matterDetails.Children.Add(client);
            matterDetails.Children.Add(truncatedLabel);

            content.Children.Add(innerContent);
            content.Children.Add(matterDetails);
            content.Children.Add(actions);
            View = content;
        }
    }
}
