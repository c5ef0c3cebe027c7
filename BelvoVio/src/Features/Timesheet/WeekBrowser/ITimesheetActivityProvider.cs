/*
 * Supplies activity button data as observables, both for the week browser page model and for the
 * activity button settings page model. Default activities come from a separate call, and
 * CanSelectActivities reports whether activities may be picked.
 */
using BelvoVio.Common;
using BelvoVio.Features.Settings;
using System;

namespace BelvoVio.Features.Timesheet.WeekBrowser
{
    public interface ITimesheetActivityProvider
    {
        IObservable<ActivityInfo[]> GetActivities(BrowseWeekPageModel model);
        IObservable<ActivityInfo[]> GetDefaultActivities(BrowseWeekPageModel model);
        IObservable<bool> CanSelectActivities(BrowseWeekPageModel model);

        IObservable<ActivityInfo[]> GetActivities(ActivityButtonSettingPageModel model);


    }
}
