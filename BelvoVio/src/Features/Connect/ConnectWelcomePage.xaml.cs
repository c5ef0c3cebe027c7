/*
 * Code-behind for a Xamarin.Forms page whose layout lives entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Connect
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConnectWelcomePage : ContentPage
	{
		public ConnectWelcomePage()
		{
			InitializeComponent();
		}
	}
}
