/*
 * Runs timesheet queries and mutations through the shared GraphClient and pushes each successful
 * result onto one Subject that callers observe. The lookup and favourite methods queue their work
 * on the injected scheduler and return at once. The create, update, remove and submit methods call
 * the client on the caller's own thread and block until the returned task finishes. Every call
 * hands the same error delegate to the client, so failures go to that delegate, not to the
 * subject. Subscribers tell results apart by their type or, for date-ranged lookups, by a QueryId
 * that the caller may supply.
 */
using BelvoVio.Controls;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query.Commands;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;

namespace BelvoVio.GraphQL.App
{
    public class TimesheetController
    {
        /// <summary>
        /// Results are pushed from inside the client's success callbacks, so observers run on
        /// whichever thread invokes those callbacks. As a plain Subject it does not replay anything
        /// to observers that subscribe later.
        /// </summary>
        public Subject<IGraphObject> TimesheetSubscription;

        private readonly IScheduler _scheduler;
        /// <summary>
        /// Passed unchanged to every client call as its failure handler, so it receives the
        /// client's GraphResult exactly as the client reports it.
        /// </summary>
        private readonly Action<GraphResult<IGraphObject>> _onErrorAction;

        public TimesheetController(IScheduler scheduler, Action<GraphResult<IGraphObject>> onErrorAction)
        {
            _scheduler = scheduler;
            _onErrorAction = onErrorAction;
            TimesheetSubscription = new Subject<IGraphObject>();
        }

        public void LookupTimeslipSummaries(DateTime startDate, DateTime? endDate = null, Guid? id = null)
        {
            // The scheduled action blocks on Wait, so the scheduler's worker stays busy until the
            // query task ends. On a single-threaded scheduler, lookups queued together therefore
            // run one after another.
            _scheduler.Schedule(() =>
            {
                // Both dates go through LocalGraphDate. A null endDate is passed to the query as
                // null rather than being given a default.
                GraphClient.Instance.Query(
                    new TimeslipSummaryQuery(startDate.LocalGraphDate(), endDate?.LocalGraphDate()),
                    result =>
                    {
                        // A caller-supplied id overwrites the result's QueryId, so a caller that
                        // issued several lookups can match each response to its request. Without
                        // an id, the client's own QueryId is kept.
                        result.QueryId = id ?? result.QueryId;
                        TimesheetSubscription.OnNext(result);
                    }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Uses the same scheduling and QueryId handling as LookupTimeslipSummaries, but sends a
        /// statistics query.
        /// </summary>
        public void LookupTimesheetStatistics(DateTime startDate, DateTime? endDate = null, Guid? id = null)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(
                    new TimesheetStatisticsQuery(startDate.LocalGraphDate(), endDate?.LocalGraphDate()),
                    result =>
                    {
                        result.QueryId = id ?? result.QueryId;
                        TimesheetSubscription.OnNext(result);
                    }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Uses the same pattern again, this time with a timesheet summary query.
        /// </summary>
        public void LookupTimesheetSummaries(DateTime startDate, DateTime? endDate = null, Guid? id = null)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(
                    new TimesheetSummaryQuery(startDate.LocalGraphDate(), endDate?.LocalGraphDate()),
                    result =>
                    {
                        result.QueryId = id ?? result.QueryId;
                        TimesheetSubscription.OnNext(result);
                    }, _onErrorAction).Wait();
            });
        }

        public void LookupTimeslipDrafts()
        {
            _scheduler.Schedule(() =>
            {
                // Drafts take no parameters and no id, so the published result carries whatever
                // QueryId the client set.
                GraphClient.Instance.Query(new DraftTimeslipQuery(), (DraftTimeslipQuery result) =>
                {
                    TimesheetSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        public void LookupTimesheetActivities(bool clientOnly = false, int? matterid = null)
        {
            _scheduler.Schedule(() =>
            {
                // clientOnly and matterid are forwarded as given. An omitted matterid reaches the
                // query as null.
                GraphClient.Instance.Query(new TimesheetActivitiesQuery(clientOnly, matterid), (TimesheetActivitiesQuery result) =>
                {
                    var resultingActivities = result.TimesheetActivities.Activities.ToList();
                    TimesheetSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        public void LookupChargeRates()
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(new ChargeRateQuery(), (ChargeRateQuery result) =>
                {
                    TimesheetSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Either filter may be left out, in which case it is forwarded as null.
        /// </summary>
        public void LookupPEChargeRates(int? matterId = null, int? activityId = null)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(new PEChargeRateQuery(matterId, activityId), (PEChargeRateQuery result) =>
                {
                    TimesheetSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        public void LookupDefaultNarratives()
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(new DefaultNarrativeQuery(), (DefaultNarrativeQuery result) =>
                {
                    TimesheetSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Like the lookups, this mutation is queued on the scheduler rather than run on the
        /// caller's thread.
        /// </summary>
        public void FavouriteActivity(int activityId, bool shouldFavourite)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Mutate(new FavouriteActivityMutation(shouldFavourite, activityId), (FavouriteActivityMutation result) =>
                {
                    TimesheetSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        public void FavouriteActivity(string activityName, bool shouldFavourite)
        {
            _scheduler.Schedule(() =>
            {
                // This name-based overload sends 0 in place of an activity id, together with the
                // name.
                GraphClient.Instance.Mutate(new FavouriteActivityMutation(shouldFavourite, 0, activityName), (FavouriteActivityMutation result) =>
                {
                    TimesheetSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Unlike the other date-ranged lookups, endDate is required here, so both ends of the
        /// range are always sent.
        /// </summary>
        public void LookupMatterStatistics(DateTime startDate, DateTime endDate, Guid? id = null)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(
                    new MatterStatisticsQuery(startDate.LocalGraphDate(), endDate.LocalGraphDate()),
                    result =>
                    {
                        result.QueryId = id ?? result.QueryId;
                        TimesheetSubscription.OnNext(result);
                    }, _onErrorAction).Wait();
            });
        }

        public void CreateTimeslip(CreateTimeslipCommand @event)
        {
            // The end time is derived from the start time plus the worked minutes. For example,
            // StartTimeSeconds 32400 with TimeWorked of 1h30m gives 90 minutes and an end of 32400
            // + 5400 = 37800. The int cast truncates, so 90.9 minutes becomes 90. A null Note is
            // sent as an empty string.
            var newTimeslip = new AddNewTimeslipMutation(@event.Timeslip.MatterID, @event.Timeslip.ActivityID, @event.Timeslip.ActivityDescription, @event.Timeslip.ChargeLevelID, @event.Timeslip.ItemDate.LocalGraphDate(), (int)@event.Timeslip.TimeWorked.TotalMinutes, @event.Timeslip.StartTimeSeconds, @event.Timeslip.StartTimeSeconds + ((int)@event.Timeslip.TimeWorked.TotalMinutes * 60), @event.Timeslip.Note ?? "", @event.Timeslip.Units, @event.Timeslip.Amount, @event.ShouldSubmit, @event.Timeslip.ChargeRate);
            // Runs on the caller's thread, and Wait holds that thread until the mutation task
            // completes. Only the AddNewTimeslip member of the result is published.
            GraphClient.Instance.Mutate(newTimeslip, result =>
            {
                TimesheetSubscription.OnNext(result.AddNewTimeslip);
            }, _onErrorAction).Wait();
        }

        public void UpdateTimeslip(UpdateTimeslipCommand @event)
        {
            // Builds the same field list as CreateTimeslip, with the same end-time arithmetic,
            // plus the existing Id, which identifies the slip being changed.
            var updateTimeslip = new UpdateTimeslipMutation(@event.Timeslip.Id, @event.Timeslip.MatterID, @event.Timeslip.ActivityID, @event.Timeslip.ActivityDescription, @event.Timeslip.ChargeLevelID, @event.Timeslip.ItemDate.LocalGraphDate(), (int)@event.Timeslip.TimeWorked.TotalMinutes, @event.Timeslip.StartTimeSeconds, @event.Timeslip.StartTimeSeconds + ((int)@event.Timeslip.TimeWorked.TotalMinutes * 60), @event.Timeslip.Note ?? "", @event.Timeslip.Units, @event.Timeslip.Amount, @event.ShouldSubmit, @event.Timeslip.ChargeRate);
            GraphClient.Instance.Mutate(updateTimeslip, result =>
            {
                // Only the UpdateTimeslip member of the result is published.
                TimesheetSubscription.OnNext(result.UpdateTimeslip);
            }, _onErrorAction).Wait();
        }

        public void RemoveTimeslip(RemoveTimeslipCommand @event)
        {
            // Only the timeslip's Id is read from the command.
            var deleteTimeslip = new DeleteTimeslipMutation(@event.Timeslip.Id);
            GraphClient.Instance.Mutate(deleteTimeslip, result =>
            {
                // Only the DeleteTimeslip member of the result is published.
                TimesheetSubscription.OnNext(result.DeleteTimeslip);
            }, _onErrorAction).Wait();
        }

        public void SubmitTimeslip(SubmitTimeslipCommand @event)
        {
            // Submits an already saved slip, so only its Id is sent.
            var submitTimeslip = new SubmitExistingTimeslipMutation(@event.Timeslip.Id);
            GraphClient.Instance.Mutate(submitTimeslip, result =>
            {
                TimesheetSubscription.OnNext(result.SubmitExistingTimeslip);
            }, _onErrorAction).Wait();
        }
        /// <summary>
        /// Publishes the whole mutation result, unlike SubmitTimeslip, which publishes only one
        /// member of its result.
        /// </summary>
        public void SubmitMultipleTimeslips(IEnumerable<int> timesheetIds)
        {
            var submitTimeslips = new SubmitMultipleTimeslipsMutation(timesheetIds);
            GraphClient.Instance.Mutate(submitTimeslips, result =>
            {
                TimesheetSubscription.OnNext(result);
            }, _onErrorAction).Wait();
        }

        public void CreateMultipleTimeslips(CreateMutlipleTimeslipsCommand @event)
        {
            // The range comes from the command's StartDate and EndDate. Duration, times, note,
            // units, amount and rate all come from the single template Timeslip, with the same
            // truncating minute and end-time arithmetic as CreateTimeslip.
            var createMultipleTimeslips = new AddDateRangeTimeslipsMutation(@event.Timeslip.MatterID, @event.Timeslip.ActivityID, @event.Timeslip.ActivityDescription, @event.Timeslip.ChargeLevelID, @event.StartDate.LocalGraphDate(), @event.EndDate.LocalGraphDate(), (int)@event.Timeslip.TimeWorked.TotalMinutes, @event.Timeslip.StartTimeSeconds, @event.Timeslip.StartTimeSeconds + ((int)@event.Timeslip.TimeWorked.TotalMinutes * 60), @event.Timeslip.Note ?? "", @event.Timeslip.Units, @event.Timeslip.Amount, @event.ShouldSubmit, @event.Timeslip.ChargeRate);

            GraphClient.Instance.Mutate(createMultipleTimeslips, result =>
            {
                // Only the AddTimeslipRange member of the result is published. The call blocks the
                // caller just as the other non-scheduled mutations do.
                TimesheetSubscription.OnNext(result.AddTimeslipRange);
            }, _onErrorAction).Wait();
        }
    }
}
