using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.WeekBrowser
{
    /// <summary>
    /// The week browser: the week's totals, the activity buttons and the day, matter and settings
    /// commands of BrowseWeekPageModel or BrowseWeekFullPageModel.
    /// </summary>
    public partial class BrowseWeekPage : ContentPage
    {
        public BrowseWeekPage()
        {
            InitializeComponent();
        }
    }
}
