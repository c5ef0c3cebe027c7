/*
 * Tabbed-page code-behind; the constructor only loads the XAML-defined layout.
 */
using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Timesheet.PhoneCallTimer
{
   public partial class PhoneCallTimerTabbedPage : RvTabbedPage
	{
		public PhoneCallTimerTabbedPage()
		{
			InitializeComponent();
		}
	}
}
