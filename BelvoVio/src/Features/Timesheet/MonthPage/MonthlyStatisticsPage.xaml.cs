/*
 * Code-behind for a XAML-defined page that loads its layout when constructed.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.MonthPage
{
    public partial class MonthlyStatisticsPage : RvContentPage
    {
        public MonthlyStatisticsPage()
        {
            // Builds the page from its XAML markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
