/*
 * Partial timeslip page whose constructor loads its compiled XAML layout on top of RvContentPage.
 */
using BelvoVio.Features.Navigation.Pages;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeslipPage : RvContentPage
    {
        public TimeslipPage()
        {
            // Builds the XAML-declared controls; named elements are null until this call runs.
            InitializeComponent();
        }
    }
}
