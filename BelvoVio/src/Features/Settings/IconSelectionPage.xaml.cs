/*
 * Content page whose constructor loads its layout from the paired XAML.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.Settings
{

    public partial class IconSelectionPage : ContentPage
    {
        public IconSelectionPage()
        {
            // Builds the XAML-defined elements, which are unset before this call.
            InitializeComponent();
        }
    }
}
