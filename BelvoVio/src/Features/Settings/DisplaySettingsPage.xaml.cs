/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
namespace BelvoVio.Features.Settings {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DisplaySettingsPage : global::Xamarin.Forms.ContentPage {
        
        public DisplaySettingsPage() {
            // Builds the controls declared in the page's XAML, so it must run before any named
            // element is used.
            this.InitializeComponent();
        }
    }
}
