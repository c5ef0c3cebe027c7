/*
 * Lays out a timer row in code as a two-column grid. A Star column holds three stacked labels for
 * the file number, client and activity text, and an Auto column holds the bound duration. No row
 * definitions are added, so all views share the single implicit row within the 70-unit height
 * request.
 */
using BelvoVio.Controls;
using BelvoVio.Features.BelvoVio_Mobile.Timers;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable once CheckNamespace
namespace BelvoVio.Features.Timesheet.TimesheetList
{
    public class TimerCell : Grid
    {
        public TimerCell()
        {
            HeightRequest = 70;

            var redText = AppConst.SelectedRed;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Center;
            Padding = new Thickness(10, 5);
            ColumnSpacing = 10;

            // The Star column takes all spare width, so the left labels truncate at the tail while
            // the Auto column keeps the duration at its natural width.
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)});
            ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)});
            // The header, description and subtext all occupy column 0 of the same row, and only
            // their Start, Center and End vertical options separate them.
            var header = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                TextColor = redText,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontAttributes = FontAttributes.Bold
            };
            header.SetBinding(Label.TextProperty, $"{nameof(TimerCellModel.Timeslip)}.{nameof(TimerCellModel.Timeslip.FileNumber)}");
            header.SetValue(Grid.ColumnProperty, 0);

            var description = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // This binding uses a plain string instead of nameof, so the path resolves only if the
            // bound object has a Client property.
            description.SetBinding(Label.TextProperty, "Client");
            description.SetValue(Grid.ColumnProperty, 0);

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
            subtext.SetBinding(Label.TextProperty, nameof(TimerCellModel.ActivityAndTitle));
            subtext.SetValue(Grid.ColumnProperty, 0);


            // The label is centred both ways in the narrow right column, and its top and bottom
            // margins of 3 and 5 keep it off the row's edges.
            var billLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = redText,
                Margin = new Thickness(0,3,0,5)
            };
            // The running duration as h:mm.
            billLabel.SetBinding(Label.TextProperty, nameof(TimerCellModel.UnitsDisplay));
            billLabel.SetValue(Grid.ColumnProperty, 1);

            this.Children.Add(header);
            this.Children.Add(description);
            this.Children.Add(subtext);
            this.Children.Add(billLabel);

        }
    }
}
