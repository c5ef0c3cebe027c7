/*
 * Builds the row used to show one timesheet entry in the timesheet list. It lays out a
 * three-column grid: a coloured circle with an initial, a stack of text, and a status column.
 * Every visible value comes from bindings to properties of the row's binding context, resolved by
 * name, such as IconColor, TypeInitial, TimeslipTitle and UnitsDisplay. Only the layout is built
 * here; the text, colours and visibility change whenever the bound item changes.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelvoVio.Helpers;
using static BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel;
using BelvoVio.Features.Timesheet.Timeslip;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
    public class TimesheetCell : ViewCell
    {
        public TimesheetCell()
        {
            // Fixed row height for the cell; the grid below sizes its single row on its own, so
            // the two figures are set independently.
            Height = 70;
            var selectedColor = AppConst.SelectedRed;
            // Outer layout: an auto-width icon column, a star column that takes the remaining
            // width for the text, and an auto-width status column.
            var formLayout = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(10, 5),
                ColumnSpacing = 10,

                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Auto) }
                }
            };

            // The single row must hold two Small lines and one Micro line stacked in the middle
            // column, plus 15 units of slack. For example, if Small were 14 and Micro 10, the row
            // would be 14*2 + 10 + 15 = 53.
            var titleHeight = Device.GetNamedSize(NamedSize.Small, typeof(Label)) * 2 + Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            titleHeight += 15;
            formLayout.RowDefinitions.Add(new RowDefinition() {Height = new GridLength(titleHeight) });

            // Fixed 40x40 cell, so the circle and the initial overlay each other in the same spot.
            var column1 = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition() {Height = new GridLength(40) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(40) }
                },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            column1.SetValue(Grid.RowProperty, 0);

            // A corner radius of half the 40-unit side (20) rounds the box into a full circle.
            var iconView = new CustomBoxViewCircle
            {
                CornerRadius = 40 / 2
            };
            // Both the background and the fill are bound to the same colour, so the shape shows
            // one solid colour.
            iconView.SetBinding(VisualElement.BackgroundColorProperty, nameof(TimesheetCellModel.IconColor));
            iconView.SetBinding(BoxView.ColorProperty, nameof(TimesheetCellModel.IconColor));

            var label = new Label
            {
                FontSize = Device.OS == TargetPlatform.Windows ? 30 : Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };

            label.SetBinding(Label.TextProperty, nameof(TimesheetCellModel.TypeInitial));

            // The label is added after the circle, so the initial is drawn on top of it.
            column1.Children.Add(iconView);
            column1.Children.Add(label);

            // The file number, the title and the activity text all sit in column 1 of the only
            // row. They are kept apart only by their vertical options (Start, Center, End), not by
            // separate rows.
            var fileNumberLabel = new Label()
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = selectedColor,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold,
            };
            fileNumberLabel.SetValue(Grid.ColumnProperty, 1);
            // Nested binding path "Timeslip.FileNumber", read through the item's Timeslip
            // property.
            fileNumberLabel.SetBinding(Label.TextProperty, $"{nameof(TimesheetCellModel.Timeslip)}.{nameof(TimesheetCellModel.Timeslip.FileNumber)}");

            var titleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = new Thickness(0, 3, 0, 0),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            titleLabel.SetValue(Grid.ColumnProperty, 1);
            titleLabel.SetBinding(Label.TextProperty, nameof(TimesheetCellModel.TimeslipTitle));

            var activityAndTitleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Margin = 0,
                BackgroundColor = Color.Transparent,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = AppConst.BackgroundGrey
            };
            activityAndTitleLabel.SetBinding(Label.TextProperty, nameof(TimesheetCellModel.ActivityAndTitle));
            activityAndTitleLabel.SetValue(Grid.ColumnProperty, 1);

            // Status column: the units and draft stack on the left, and the alert icon on the
            // right. Both columns are auto-width, so the column collapses when its content is
            // hidden.
            var column3 = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Auto) },
                }
            };
            column3.SetValue(Grid.ColumnProperty, 2);

            // The negative spacing pulls the units text and the "Draft" text closer together than
            // their natural heights allow.
            var unitsStackLayout = new StackLayout()
            {
                Padding = 0,
                Spacing = -8,
                Margin = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            unitsStackLayout.SetValue(Grid.ColumnProperty, 0);
            
            var unitsLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = selectedColor,
                Margin = new Thickness(0, 0, 0, 5),
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))

			};
            unitsLabel.SetBinding(Label.TextProperty, nameof(TimesheetCellModel.UnitsDisplay));

            var draftLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGray,
                Text = "Draft",
                Margin = new Thickness(0, 0, 0, 5),
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
			};
            // The fixed "Draft" text shows or hides through the item's ShowRefreshIcon property,
            // found by this string name.
            draftLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowRefreshIcon");

            var refreshImage = new Image()
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("BelvoVio.Resources.icon-red-alert@2x.png")
            };
            // The alert image shows only while the bound HasError value is true.
            refreshImage.SetBinding(VisualElement.IsVisibleProperty, "HasError");

            // The wrapper adds 7 units of vertical padding around the image.
            var errorContentView = new ContentView
            {
                Content = refreshImage,
                Padding = new Thickness(0, 7)
            };
            errorContentView.SetValue(Grid.ColumnProperty, 1);

            unitsStackLayout.Children.Add(unitsLabel);
            unitsStackLayout.Children.Add(draftLabel);
            column3.Children.Add(unitsStackLayout);
            column3.Children.Add(errorContentView);

            formLayout.Children.Add(column1);
            formLayout.Children.Add(fileNumberLabel);
            formLayout.Children.Add(titleLabel);
            formLayout.Children.Add(activityAndTitleLabel);
            formLayout.Children.Add(column3);

			View = formLayout;
        }
    }
}
