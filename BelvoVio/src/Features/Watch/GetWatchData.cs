/*
 * Keeps watch data current by requesting matter and timesheet data and then pushing a refresh
 * signal through AppConst.WatchSubscription. The constructor starts two repeating timers and
 * subscribes to the timesheet result stream. The Process handlers only send requests, and their
 * results arrive later on that stream. Today's statistics are copied into AppConst fields, and up
 * to four recent matters replace the local database's matter table. _token ties a matter list
 * request to its result.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Xamarin.Forms;
using MelnoMex.Common.Client.Extensions;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Composition;
using BelvoVio.Features.BelvoVio_Mobile.EventSync;
using static BelvoVio.Features.Timesheet.Timeslip.SelectActivityPageModel;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.Features.Watch
{
    /// <summary>
    /// Marker action with no data; processing it starts a full fetch of watch data.
    /// </summary>
    public class GetWatchData : IAction
    {
    }

    public class WatchOrchestrator : ReportsStatus, IEventProcessor<ViewMatterEvent>, IEventProcessor<FavouriteActivity>, IEventProcessor<GetWatchData>, IEventProcessor<EventPublishingOsBridge.AppResumed>
    {
        ContinuationToken _token;
        readonly AppController _app;
        
        public WatchOrchestrator(AppController app)
        {
            _app = app;

            // Signals watch subscribers every 10 seconds; returning true keeps the timer
            // repeating.
            Device.StartTimer(TimeSpan.FromSeconds(10), () =>
            {
                AppConst.WatchSubscription.OnNext(true);
                return true;
            });

            // Refreshes today's statistics every 10 minutes; the results come back through the
            // statistics subscription below.
            Device.StartTimer(TimeSpan.FromMinutes(10), () =>
            {
                _app.Timesheet.LookupTimesheetStatistics(DateTime.Today);
                return true;
            });

            _app.Timesheet.TimesheetSubscription.Where(s => s is TimesheetStatisticsQuery).Subscribe( s =>
            {
                var stat = (s as TimesheetStatisticsQuery)
                .TimesheetStatistics.TimesheetStatistics.FirstOrDefault(stat1 => stat1.TimesheetDate.Date == DateTime.Today);

                // If no entry is dated today, the stored fee and hour totals stay as they were.
                if (stat == null) return;

                AppConst.FeesForToday = stat.FeeValue;
                AppConst.HoursForToday = stat.TotalTime;
                AppConst.WatchSubscription.OnNext(true);
            });

            // Accepts only matter results whose QueryId matches the token from the latest matter
            // request, so results for other queries are ignored.
            _app.Timesheet.TimesheetSubscription.Where(s => s is MatterListFragment && _token != null && s.QueryId == _token.TokenID).Subscribe(s =>
            {
                var matter = (s as MatterListFragment).MatterLookupList.Matters.Take(4);

                if (matter == null) return;

                // Clears the stored matters before inserting the new ones, blocking until each
                // step completes, so the table holds only the latest list.
                LocalDb.Db.DeleteAllAsync<BelvoVio.GraphQL.Client.Models.Matter.MatterSummary>().Wait();
                LocalDb.Db.InsertAllAsync(matter.ToList()).Wait();

                AppConst.WatchSubscription.OnNext(true);
            });
        }

        public IObservable<IEvent> Process(ViewMatterEvent @event)
        {
            // Each request gets a new token with page size 4, which matches the Take(4) applied to
            // its results.
            _token = new ContinuationToken { PageSize = 4 };
            _app.Matter.GetMatterList(new LookupMatterList(FilterOptionsType.Recent, FilterOptionsStatus.Current), _token);
            AppConst.WatchSubscription.OnNext(true);

            return null;
        }

        public IObservable<IEvent> Process(FavouriteActivity @event)
        {
            return null;
        }

        public IObservable<IEvent> Process(GetWatchData @event)
        {
            _token = new ContinuationToken { PageSize = 4 };
            _app.Matter.GetMatterList(new LookupMatterList(FilterOptionsType.Recent, FilterOptionsStatus.Current), _token);
            _app.Timesheet.LookupTimesheetActivities();
            _app.Timesheet.LookupTimesheetStatistics(DateTime.Today);

            return null;
        }

        public IObservable<IEvent> Process(EventPublishingOsBridge.AppResumed @event)
        {
            AppConst.WatchSubscription.OnNext(true);
            return null;
        }
    }
}
