/*
 * Xamarin.Forms page whose content is declared in its paired XAML.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	public partial class PartyDocumentsPage : ContentPage
	{
		public PartyDocumentsPage ()
		{
			// Builds the XAML-declared controls; they are unset before this runs.
			InitializeComponent ();
		}
	}
}
