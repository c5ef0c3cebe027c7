/*
 * Page deriving from RvContentPage whose constructor only loads its XAML-defined content.
 */
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public partial class TimeslipPage : RvContentPage
    {
        public TimeslipPage()
        {
            InitializeComponent();
        }
    }
}
