/*
 * Xamarin.Forms page whose content is defined in its paired XAML.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
    public partial class PartyContactsPage : ContentPage
    {
        public PartyContactsPage()
        {
            // Loads the XAML layout; without it the page stays empty.
            InitializeComponent();
        }
    }
}
