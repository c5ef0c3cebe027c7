/*
 * Page code-behind that loads its compiled XAML and clears the list's selection right after an
 * item is picked.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelvoVio.Features.BelvoVio_Mobile.Timers
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class InProgressTimersPage : ContentPage
	{
		public InProgressTimersPage ()
		{
			InitializeComponent ();
		}

		void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting the selection to null fires this handler again with a null item, and this
			// check makes that call do nothing.
			if (e.SelectedItem != null)
			{
				listView.SelectedItem = null;
			}
		}
	}
}
