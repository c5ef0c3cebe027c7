/*
 * Code-behind for a page whose XAML is compiled at build time; it inherits RvContentPage and adds
 * nothing beyond building its layout.
 */
namespace BelvoVio.Features.Timesheet.Timeslip
{
    using BelvoVio.Features.Navigation.Pages;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimerPage : RvContentPage
    {
        public TimerPage()
        {
            // Loads the layout from TimerPage.xaml.
            InitializeComponent();
        }
    }
}
