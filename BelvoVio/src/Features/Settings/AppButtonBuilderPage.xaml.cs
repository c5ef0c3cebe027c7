/*
 * Code-behind for a page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppButtonBuilderPage
    {
        public AppButtonBuilderPage()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
