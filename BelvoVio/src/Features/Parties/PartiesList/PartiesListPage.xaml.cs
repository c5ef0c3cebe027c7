/*
 * Code-behind for a XAML page whose constructor only builds its markup.
 */
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Parties.PartiesList
{
	public partial class PartiesListPage : RvContentPage
	{
		public PartiesListPage()
		{
			// Named XAML elements exist only after this call.
			InitializeComponent();
		}
	}
}
