/*
 * Drafts page that loads its compiled XAML and clears each list selection at once, so a tapped row
 * does not stay selected.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.Drafts
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DraftsListPage : ContentPage
	{
		public DraftsListPage()
		{
			InitializeComponent();
		}

		void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection raises this event again with null, and this check stops that
			// second call from clearing again.
			if (e.SelectedItem != null)
			{
				listView.SelectedItem = null;
			}
		}
	}
}
