/*
 * Code-behind for an XAML-compiled page whose constructor only loads the layout declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Settings {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityButtonBuilderPage : RvContentPage {

        public ActivityButtonBuilderPage () {
            // Without this call the page shows none of its XAML-declared controls.
            InitializeComponent ();
        }
        
    }
}
