/*
 * Code-behind for a tabbed page whose XAML layout is compiled at build time and which adds no
 * further logic.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.TimesheetList {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimesheetsTabbedPage : RvTabbedPage {
        public TimesheetsTabbedPage() {
            // Builds the elements declared in the XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
