/*
 * Defines a XAML-compiled RvContentPage whose constructor only builds its markup-defined content.
 */
using BelvoVio.Component;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.Timesheet.TimesheetList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimesheetListPage : RvContentPage
    {
		public TimesheetListPage()
		{
			// Builds the controls declared in the page's XAML; without it the page shows none of
			// them.
			InitializeComponent();
		}
    }
}
