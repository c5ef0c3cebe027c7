/*
 * A Xamarin.Forms page that loads its XAML layout, then sets its requested size and white
 * background.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
    public partial class TimesheetStatisticsPage : ContentPage
    {
        public TimesheetStatisticsPage()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so these values override any size or background
            // set in the XAML.
            WidthRequest = 100;
            HeightRequest = 200;
            BackgroundColor = Color.White;
        }
    }
}
