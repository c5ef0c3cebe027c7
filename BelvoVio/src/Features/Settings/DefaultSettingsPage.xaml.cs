/*
 * A Xamarin.Forms page whose content is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation ( XamlCompilationOptions.Compile )]
    public partial class DefaultSettingsPage : ContentPage
    {
        public DefaultSettingsPage()
        {
            // Loads the XAML layout; without this call the page shows nothing.
            this.InitializeComponent();
        }
    }
}
