/*
 * Xamarin.Forms settings page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarningSettingsPage : ContentPage
    {
        public WarningSettingsPage()
        {
           // Builds the XAML-declared controls; named elements are null until it runs.
           InitializeComponent();
        }
    }
}
