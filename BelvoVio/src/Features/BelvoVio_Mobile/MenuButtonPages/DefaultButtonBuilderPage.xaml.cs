/*
 * Code-behind for a XAML page compiled at build time, with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DefaultButtonBuilderPage
	{
        public DefaultButtonBuilderPage ()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent ();
		}
	}
}
