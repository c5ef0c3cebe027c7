/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityButtonSettingPage
    {
        public ActivityButtonSettingPage()
        {
            // Loads the content declared in XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
