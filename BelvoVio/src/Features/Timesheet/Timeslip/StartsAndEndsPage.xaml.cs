/*
 * Code-behind for a Xamarin.Forms XAML page whose constructor only builds the controls declared in
 * its markup.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.Timeslip
{
	public partial class StartsAndEndsPage : RvContentPage
	{
		public StartsAndEndsPage()
		{
			InitializeComponent();
		}
	}
}
