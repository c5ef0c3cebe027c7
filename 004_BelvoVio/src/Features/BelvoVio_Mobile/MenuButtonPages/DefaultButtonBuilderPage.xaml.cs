using BelvoVio.Domain;
using BelvoVio.Domain.MatterItem;
using BelvoVio.Features.BelvoVio_Mobile.NoteSection;
using BelvoVio.Features.BelvoVio_Mobile.Shared;
using BelvoVio.Features.Navigation.ViewModels;
using BelvoVio.Features.Belvovio_Mobile.Navigation.Chrome;
using BelvoVio.Features.BelvoVio_Mobile.UserDefaults;
using Rxns.NetStandard;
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
			// Builds the compiled XAML tree; without it the page stays empty and the preview's
			// x:Reference to root cannot resolve.
			InitializeComponent ();
		}
	}
}
