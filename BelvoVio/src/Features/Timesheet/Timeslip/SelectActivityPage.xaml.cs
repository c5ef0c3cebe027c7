/*
 * XAML page based on RvContentPage; its constructor does nothing but load the compiled markup.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.Timeslip
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectActivityPage : RvContentPage
    {
		public SelectActivityPage()
		{
			InitializeComponent();
		}
	}
}
