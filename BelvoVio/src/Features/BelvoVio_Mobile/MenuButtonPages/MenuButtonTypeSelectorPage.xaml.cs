/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled ahead and loaded on
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuButtonTypeSelectorPage : ContentPage
    {
        public MenuButtonTypeSelectorPage()
        {
            // Builds the XAML-declared controls, so any code using named elements must come after
            // this call.
            InitializeComponent();
        }
    }
}
