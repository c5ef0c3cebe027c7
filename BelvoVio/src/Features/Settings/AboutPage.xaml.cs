/*
 * Defines a popup page whose layout comes from XAML compiled at build time, with no behaviour
 * beyond loading that markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms.PlatformConfiguration;
using AndroidSpecific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : RvPopupPage
    {
        public AboutPage()
        {
            // Builds the controls declared in the XAML, so named elements stay unset until this
            // call returns.
            InitializeComponent();
        }
    }
}
