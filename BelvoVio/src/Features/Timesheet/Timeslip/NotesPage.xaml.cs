/*
 * Page code-behind whose constructor only builds the view declared in its XAML markup.
 */
using System.Reactive;

using Xamarin.Forms;

using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Features.Timesheet.Timeslip
{
	public partial class NotesPage : RvContentPage
	{
		public NotesPage()
		{
			InitializeComponent();
		}
	}
}
