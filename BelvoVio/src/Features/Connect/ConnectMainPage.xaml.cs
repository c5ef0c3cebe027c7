/*
 * A Xamarin.Forms content page whose markup is compiled with the app and whose constructor only
 * loads that markup.
 */
using BelvoVio.Features.Support;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Connect
{
    using Acr.UserDialogs;
    using BelvoVio.Features.Matters;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectMainPage : ContentPage
    {
        public ConnectMainPage()
        {
            // Builds the controls declared in the page's XAML, so code that uses those named
            // elements must run after this call.
            InitializeComponent();
        }
    }
}
