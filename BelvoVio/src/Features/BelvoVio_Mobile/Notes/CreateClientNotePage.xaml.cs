/*
 * Code-behind for a Xamarin.Forms page whose whole layout comes from its compiled XAML.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Notes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateClientNotePage : RvContentPage
    {
        public CreateClientNotePage()
        {
            // Builds the XAML-declared controls, so named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
