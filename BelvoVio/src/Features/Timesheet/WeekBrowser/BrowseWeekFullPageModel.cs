using BelvoVio.Features.Branding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Timesheet.WeekBrowser
{
    /// <summary>
    /// The week browser in full mode: the timesheet it opens is the full one, and the matter
    /// selector is hidden. IsFullMode is set here, before Configure reads it.
    /// </summary>
    public class BrowseWeekFullPageModel : BrowseWeekPageModel
    {
        public BrowseWeekFullPageModel(AppController app, INavigationService<IRxnPageModel> nav, ITimesheetActivityProvider timesheetActivities, IAppBrand brand)
            : base(app, nav, timesheetActivities, brand)
        {
            IsFullMode = true;
        }
    }
}
