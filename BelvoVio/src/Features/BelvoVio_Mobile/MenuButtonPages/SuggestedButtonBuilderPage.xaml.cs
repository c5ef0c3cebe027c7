/*
 * Code-behind for a XAML page whose constructor only loads the compiled layout and adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuggestedButtonBuilderPage : ContentPage
    {
        public SuggestedButtonBuilderPage()
        {
            InitializeComponent();
        }
    }
}
