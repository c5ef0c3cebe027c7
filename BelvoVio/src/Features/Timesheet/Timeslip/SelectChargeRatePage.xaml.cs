/*
 * Code-behind for a XAML page whose constructor only builds the page from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelvoVio.Component;

namespace BelvoVio.Features.Timesheet.Timeslip
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectChargeRatePage
	{
		public SelectChargeRatePage()
		{
			InitializeComponent();
		}
	}
}
