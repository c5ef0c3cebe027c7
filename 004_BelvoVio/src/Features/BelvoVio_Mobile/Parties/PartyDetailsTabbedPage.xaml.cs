using System.CodeDom.Compiler;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile.DriverLeaderboard;
using BelvoVio.Features.Timing;
using BelvoVio.Features.Timing.Controls;
using BelvoVio.Features.Timing.Controls.Bracket;
using BelvoVio.Models.Data;
using BelvoVio.Plugin.DeviceInfoWrapper;
using BelvoVio.Services;
using BelvoVio.ViewModels;
using BelvoVio.ViewModels.Dashboard;
using BelvoVio.ViewModels.BelvoVio_Mobile.DriverLeaderboard;
using BelvoVio.ViewModels.TimeSlips;
using BelvoVio.Views.BelvoVio_Mobile.DriverLeaderboard;
using Rxns.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	public partial class PartyDetailsTabbedPage : RvScrollableTabbedPage
	{
		public PartyDetailsTabbedPage()
		{
			// Builds the title, tabs and both toolbar items from the XAML; their bindings show
			// nothing until a view model is assigned as BindingContext.
			InitializeComponent();
		}
	}
}
