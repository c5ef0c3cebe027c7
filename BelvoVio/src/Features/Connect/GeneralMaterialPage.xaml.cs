/*
 * Code-behind for a content page that adds no behaviour beyond its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Connect
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralMaterialPage : ContentPage
    {
        public GeneralMaterialPage()
        {
            // Builds the XAML-declared controls; nothing else runs during construction.
            InitializeComponent();
        }
    }
}
