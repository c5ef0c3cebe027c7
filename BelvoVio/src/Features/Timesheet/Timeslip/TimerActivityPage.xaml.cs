/*
 * Xamarin.Forms page whose layout comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimerActivityPage : ContentPage
    {
        public TimerActivityPage()
        {
            // Builds the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
