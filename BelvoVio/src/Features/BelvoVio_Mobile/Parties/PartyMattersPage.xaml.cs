/*
 * Code-behind for a XAML-compiled page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartyMattersPage : ContentPage
    {
        public PartyMattersPage()
        {
            InitializeComponent();
        }
    }
}
