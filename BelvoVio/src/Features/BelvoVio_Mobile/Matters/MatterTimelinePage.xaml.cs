/*
 * Code-behind for a compiled XAML page deriving from LoadOnAppearPage; it only builds its
 * markup-defined layout.
 */
using BelvoVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatterTimelinePage : LoadOnAppearPage
	{
        public MatterTimelinePage ()
		{
			// Builds the elements declared in the page's XAML, so named controls exist only after
			// this call.
			InitializeComponent ();
		}
	}
}
