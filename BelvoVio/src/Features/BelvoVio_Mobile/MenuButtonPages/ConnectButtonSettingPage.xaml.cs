/*
 * Xamarin.Forms page whose code only loads the layout defined in its XAML.
 */
using BelvoVio.Converters;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    public partial class ConnectButtonSettingPage : ContentPage
    {
        public ConnectButtonSettingPage()
        {
            // Without this call, the page shows none of its XAML-declared controls.
            InitializeComponent();
        }
    }
}
