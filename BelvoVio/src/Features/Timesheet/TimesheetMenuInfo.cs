/*
 * Describes the "Timesheet" entry shown in the main menu location. LaunchEvent is computed, so
 * every read calls the navigation service's Push for TimesheetListPageModel. Callers set Hint,
 * Icon and InfoType, and IsToggled has no setter, so it stays false.
 */
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Menu;
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;
using BelvoVio.Features.Timesheet.TimesheetList;

namespace BelvoVio.Features.Timesheet
{
    public class TimesheetMenuInfo : IMenuInfo
    {
        private readonly INavigationService<IRxnPageModel> _nav;

        public TimesheetMenuInfo(INavigationService<IRxnPageModel>nav)
        {
            _nav = nav;
        }
        public string Name => "Timesheet";
        public IEvent LaunchEvent => _nav.Push<TimesheetListPageModel>(false);

        public string Hint { get; set; }

        public LaunchLocation Location => LaunchLocation.Main;

        public ImageSource Icon { get; set; }

        public MenuInfoType InfoType { get; set; }

        public bool IsToggled { get; }
    }
}
