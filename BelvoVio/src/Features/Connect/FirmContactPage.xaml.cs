/*
 * Code-behind for a Xamarin.Forms page built only from its compiled XAML.
 */
using BelvoVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BelvoVio.Features.Connect
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FirmContactPage : ContentPage
	{

		public FirmContactPage()
		{
			// Creates the XAML-declared elements, so it must run before any code touches them.
			InitializeComponent();
		}
	}

}
