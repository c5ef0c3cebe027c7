/*
 * Builds a fixed-layout row for a draft timesheet entry entirely in code, and every visible value
 * comes from data bindings against the cell's binding context. The grid has one row and three
 * columns: a coloured circle with an initial on the left, three stacked labels in the middle, and
 * a units label beside an error icon on the right. Most binding paths come from nameof on
 * DraftCellModel, but IconColor and TypeInitial are plain strings that resolve only if the bound
 * object exposes those names.
 */
using BelvoVio.Controls;
using BelvoVio.Features.Timesheet.Drafts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable once CheckNamespace
namespace BelvoVio.Features.Timesheet.TimesheetList
{
    public class DraftCell : Grid
    {
        public DraftCell()
        {
            HeightRequest = 60;

            var redText = AppConst.SelectedRed;

            VerticalOptions = LayoutOptions.FillAndExpand;
            Padding = new Thickness(10, 5);
            ColumnSpacing = 10;

            // Auto, Star, Auto: the icon and units columns size to their content and the middle
            // text column takes the remaining width, so its labels tail-truncate instead of
            // pushing the right column off screen.
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});

            // The single row must fit two Small lines, one Micro line and 15 for margins; with
            // Small at 14 and Micro at 10, for instance, this gives 14*2 + 10 + 15 = 53.
            var lineHeight = (Device.GetNamedSize(NamedSize.Small, typeof(Label)) * 2) + Device.GetNamedSize(NamedSize.Micro, typeof(Label)) + 15;
            RowDefinitions.Add(new RowDefinition {Height = new GridLength(lineHeight)});

            var iconGrid = new Grid();

            // The fixed 40 by 40 cell matches the circle's CornerRadius of 20, which is half its
            // side.
            iconGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(40)});
            iconGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(40)});
            iconGrid.HorizontalOptions = LayoutOptions.Center;
            iconGrid.VerticalOptions = LayoutOptions.Center;
            iconGrid.SetValue(Grid.RowProperty, 0);

            var icon = new CustomBoxViewCircle
            {
                CornerRadius = 20,
            };
            icon.SetBinding(BackgroundColorProperty, "IconColor");
            icon.SetBinding(BoxView.ColorProperty, "IconColor");
            // The label is added to iconGrid after the circle, so it draws on top of it; Windows
            // gets a fixed size of 30 instead of the Large named size.
            var label = new Label
            {
                FontSize = Device.OS == TargetPlatform.Windows ? 30 : Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            label.SetBinding(Label.TextProperty, "TypeInitial");
            
            iconGrid.Children.Add(icon);
            iconGrid.Children.Add(label);

           // The header, description and subtext all sit in row 0, column 1 and overlap. Only
           // their Start, Center and End vertical options keep them apart, so changing those
           // options or the row height can make them collide.
           var header =  new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = redText,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                FontAttributes = FontAttributes.Bold
            };
            header.SetValue(Grid.ColumnProperty, 1);
            // This is a two-step path: Timeslip on the context, then FileNumber on that object.
            // nameof on the nested member yields only FileNumber, so the two names are joined
            // explicitly.
            header.SetBinding(Label.TextProperty, $"{nameof(DraftCellModel.Timeslip)}.{nameof(DraftCellModel.Timeslip.FileNumber)}");
            var description = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = new Thickness(0, 3, 0, 0),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            description.SetValue(Grid.ColumnProperty, 1);
            description.SetBinding(Label.TextProperty, nameof(DraftCellModel.TimeslipTitle));

            var subtext = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Margin = 0,
                BackgroundColor = Color.Transparent,
                VerticalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = AppConst.BackgroundGrey
            };
            subtext.SetBinding(Label.TextProperty, nameof(DraftCellModel.ActivityAndTitle));
            subtext.SetValue(Grid.ColumnProperty, 1);

            // Placed in column 2, it holds the units text in its first Auto column and the error
            // icon in its second.
            var billGrid = new Grid();

            billGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
            billGrid.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
            billGrid.SetValue(Grid.ColumnProperty, 2);
            var billLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = redText,
                Margin=new Thickness(0,0,0,5)
            };
            billLabel.SetBinding(Label.TextProperty, nameof(DraftCellModel.UnitsDisplay));
            billLabel.SetValue(Grid.ColumnProperty, 0);
            var checkMark = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource("BelvoVio.Resources.icon-red-alert@2x.png")
            };
            // Shown only for drafts whose sync failed.
            checkMark.SetBinding(IsVisibleProperty, $"{nameof(DraftCellModel.HasError)}");

            // The padding of 7 above and below shrinks the AspectFit image inside the row instead
            // of letting it fill the full height.
            var checkContainer = new ContentView
            {
                Content = checkMark,
                Padding = new Thickness(0, 7)
            };
            checkContainer.SetValue(Grid.ColumnProperty, 1);
            billGrid.Children.Add(billLabel);
            billGrid.Children.Add(checkContainer);

            this.Children.Add(iconGrid);
            this.Children.Add(header);
            this.Children.Add(description);
            this.Children.Add(subtext);
            this.Children.Add(billGrid);
            
        }
    }
}
