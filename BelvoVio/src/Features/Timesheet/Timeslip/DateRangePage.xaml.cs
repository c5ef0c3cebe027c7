#pragma warning disable 1591

namespace BelvoVio.Features.Timesheet.Timeslip {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class DateRangePage : global::Xamarin.Forms.ContentPage {
		public DateRangePage ()
		{
			InitializeComponent ();
		}
	}
}
