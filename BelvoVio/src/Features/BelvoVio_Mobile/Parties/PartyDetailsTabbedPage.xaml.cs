/*
 * Tabbed page derived from RvScrollableTabbedPage whose constructor only loads its XAML layout.
 */
using System.CodeDom.Compiler;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	public partial class PartyDetailsTabbedPage : RvScrollableTabbedPage
	{
		public PartyDetailsTabbedPage()
		{
			// Builds the XAML-declared content, so any code using named elements must follow this
			// call.
			InitializeComponent();
		}
	}
}
