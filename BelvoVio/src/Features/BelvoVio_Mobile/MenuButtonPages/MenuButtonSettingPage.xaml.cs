/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; it adds no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuButtonSettingPage : ContentPage
    {
        public MenuButtonSettingPage()
        {
            // Builds the page from its XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
