/*
 * Popup page whose content comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.MonthPage
{
	public partial class CalendarLegendPage : Navigation.Pages.RvPopupPage
	{
		public CalendarLegendPage ()
		{
			// Builds the XAML-declared controls; nothing else is set up here.
			InitializeComponent ();
		}
    }
}
