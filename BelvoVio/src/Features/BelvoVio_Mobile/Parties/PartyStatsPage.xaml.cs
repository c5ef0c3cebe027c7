/*
 * Xamarin.Forms page whose content is defined in its paired XAML markup.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	public partial class PartyStatsPage : ContentPage
	{
		public PartyStatsPage()
		{
			// Loads the XAML-declared controls; named elements exist only after this call.
			InitializeComponent();
		}
	}
}
