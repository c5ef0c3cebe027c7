/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.StaffDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaffDetailsPage : ContentPage
    {
        public StaffDetailsPage()
        {
            // Builds the controls declared in the XAML, so the page stays empty without this call.
            InitializeComponent();
        }
    }
}
