using System.Reactive;

using Xamarin.Forms;

using BelvoVio.Features.Timesheet.ViewModels;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.Timeslip.ViewModels;
using BelvoVio.Common.Types;
using Rxns;

namespace BelvoVio.Features.Timesheet.Timeslip
{
	public partial class NotesPage : RvContentPage
	{
		public NotesPage()
		{
			// Loads NotesPage.xaml; all of the page's behaviour comes from its bindings.
			InitializeComponent();
		}
	}
}
