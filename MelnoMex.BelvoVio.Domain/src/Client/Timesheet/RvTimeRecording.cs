/*
 * Client-side timesheet feature that forwards timesheet commands and queries to a command service
 * and mirrors each successful result into local state. Every call goes through DoWork, then a Do
 * side effect either changes the Summaries array of timeslips or pushes a new array into one of
 * four BehaviorSubjects that are exposed as observables. Most of these updates also record a
 * change event through LogChange. Narratives is built from Settings, and creating a timeslip or
 * changing its note feeds the recent-narrative list. The Apply and event overloads at the end
 * repeat these local changes without calling the command service.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Autofac;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.BelvoVio.Client.App.Events;
using MelnoMex.BelvoVio.Client.App.Timesheet.Commands;
using MelnoMex.BelvoVio.Client.App.Timesheet.Queries;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Client.Events;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;
using MelnoMex.BelvoVio.Domain.Commanding;
using MelnoMex.BelvoVio.Domain.Data;
using MelnoMex.BelvoVio.Domain.Timesheet.Queries;
using BelvoVio.GraphQL.App;


namespace MelnoMex.BelvoVio.Domain.Client.Timesheet
{
    public class RvTimeRecording : RvFeatureWithEstimate
    {
        readonly ICommandService _cmdService;
        /// <summary>
        /// Each subject holds the latest snapshot and starts with an empty array, so a new
        /// subscriber gets a value at once instead of waiting for the first download.
        /// </summary>
        readonly BehaviorSubject<RvTimesheetStatistic[]> _statistics;
        readonly BehaviorSubject<RvActvityForUser[]> _activities;
        readonly BehaviorSubject<RvChargeLevelOption[]> _chargeLevels;
        readonly BehaviorSubject<RvTimesheetSummary[]> _overview;
        public RvTimesheetNarratives Narratives;
        /// <summary>
        /// A plain array rather than an observable; every change assigns a whole new array.
        /// </summary>
        public RvTimeslip[] Summaries { get; private set; }
        public IObservable<RvTimesheetStatistic[]> Statistics
        {
            get { return _statistics; }
        }

        public RvTimeRecordingSettings Settings { get; private set; }

        /// <summary>
        /// Set up in the constructor so that each view built by GetSummariesFor fetches its pages
        /// through Lookup(LookupTimeslips), which merges every fetched page into Summaries.
        /// </summary>
        readonly Func<ISubject<TimeslipSummariesQuery>, ContinuationToken, IScheduler, IObservableQuery<Continuation<RvTimeslip[]>, 
            TimeslipSummariesQuery>> _summariesStreamF;
        public IObservable<RvActvityForUser[]> Activities
        {
            get { return _activities; }
        }

        public IObservable<RvChargeLevelOption[]> ChargeLevels
        {
            get { return _chargeLevels; }
        }

        public IObservable<RvTimesheetSummary[]> Overview
        {
            get { return _overview; }
        }

        public RvTimeRecording(ICommandService cmdService, IConfigurationProvider tenantProvider)
        {
            _cmdService = cmdService;
            _activities = new BehaviorSubject<RvActvityForUser[]>(new RvActvityForUser[0]);
            _chargeLevels = new BehaviorSubject<RvChargeLevelOption[]>(new RvChargeLevelOption[0]);
            _statistics = new BehaviorSubject<RvTimesheetStatistic[]>(new RvTimesheetStatistic[0]);
            _overview = new BehaviorSubject<RvTimesheetSummary[]>(new RvTimesheetSummary[0]);

            // Settings must exist before Narratives, which is built from it; its values are loaded
            // through the command service with a LookupTimesRecordingSettings query.
            Settings =
                new RvTimeRecordingSettings(
                    new CommandServiceConfigurationProvider(cmdService, tenantProvider,
                        () => new LookupTimesRecordingSettings()));
                        
            Narratives = new RvTimesheetNarratives(Settings);

          
            Summaries = new RvTimeslip[0];

            _summariesStreamF = (query, token, scheduler) =>
                query.CreateViewFromQuery(token,
                    (qry, ct) => Lookup(new LookupTimeslips(qry.From, qry.To, qry.Options, ct)), scheduler);
        }

        public IObservableQuery<Continuation<RvTimeslip[]>, TimeslipSummariesQuery> GetSummariesFor(
          ISubject<TimeslipSummariesQuery> query, ContinuationToken token, IScheduler scheduler = null)
        {
           // A null scheduler is passed through unchanged to CreateViewFromQuery.
           return _summariesStreamF(query, token, scheduler); 
        }

        public IObservable<DomainCommandResult<int>> Run(CreateTimeslip cmd)
        {
            // The Do runs only for a successful result. It writes the server-issued id into the
            // command's own timeslip before adding it locally, so the local copy carries that id.
            return DoWork(_cmdService.Run(cmd))
                .Do(id =>
                {
                    cmd.Timeslip.AssignId(id.Result);
                    CreateTimeslip(cmd.Timeslip);
                });
        }

        public IObservable<DomainCommandResult<int>> Run(CreateAndSubmitTimeslip cmd)
        {
            // The created slip is only added locally here; Submit is not called on the local copy.
            return DoWork(_cmdService.Run(cmd))
                .Do(s =>
                {
                    cmd.Timeslip.AssignId(s.Result);
                    CreateTimeslip(cmd.Timeslip);
                });
        }

        public IObservable<DomainCommandResult<bool>> Run(UpdateActivityAsFavourite cmd)
        {
            // There is no local state to change, so the result is returned as it is.
            return DoWork(_cmdService.Run(cmd));
        }

        public IObservable<DomainCommandResult<bool>> Run(SubmitTimeslip cmd)
        {
            return DoWork(_cmdService.Run(cmd))
                .Do(s => SubmitTimeslip(cmd.Timeslip));
        }

        public IObservable<DomainCommandResult<bool>> Run(RemoveTimeslip cmd)
        {
            return DoWork(_cmdService.Run(cmd))
                .Do(s => RemoveTimeslip(cmd.Timeslip));
        }

        public IObservable<DomainCommandResult<bool>> Run(UpdateTimeslip cmd)
        {
            return DoWork(_cmdService.Run(cmd))
                .Do(s => UpdateTimeslip(cmd.Timeslip));
        }

        public IObservable<DomainCommandResult<bool>> Run(UpdateAndSubmitTimeslip cmd)
        {
            // Only the update is mirrored locally; the local copy is not marked as submitted.
            return DoWork(_cmdService.Run(cmd))
                .Do(s => UpdateTimeslip(cmd.Timeslip));
        }

        public IObservable<Continuation<RvTimeslip[]>> Lookup(LookupTimeslips query)
        {
            return DoWork(_cmdService.Run(query))
                .Do(s => DownloadTimeslips(s.Records));
        }

        public void DownloadTimeslips(RvTimeslip[] summaries)
        {
            // Union removes duplicates using the element type's equality. Both sides are new deep
            // copies, so whether a re-downloaded timeslip collapses into an existing one depends
            // on that equality.
            Summaries = Summaries.MakeDeepCopy()
                .Union(summaries.MakeDeepCopy())
                .ToArray();

            LogChange(new QueryRetreived<RvTimeslip>(summaries));
        }

        public IObservable<RvMatterTimeslip[]> Calculate(CalculateMatterTimesheetStatistics query)
        {
            return DoWork(_cmdService.Run(query));
        }

        public IObservable<RvTimesheetStatistic[]> Calculate(CalculateTimesheetStatistics query)
        {
            return DoWork(_cmdService.Run(query))
                .Do(s => DownloadStatistics(s));
        }

        public void DownloadStatistics(RvTimesheetStatistic[] statistics)
        {
            // Merges with the current snapshot instead of replacing it, then pushes the merged
            // array to subscribers.
            var stats = _statistics.Value().MakeDeepCopy()
                .Union(statistics.MakeDeepCopy()).ToArray();
            _statistics.OnNext(stats);

            LogChange(new QueryRetreived<RvTimesheetStatistic>(statistics));
        }

        public IObservable<RvTimesheetSummary[]> Lookup(LookupTimesheetSummary query)
        {
            return DoWork(_cmdService.Run(query))
                .Do(s => DownloadSummary(s));
        }

        public void DownloadSummary(RvTimesheetSummary[] summaries)
        {
            var summary = _overview.Value().MakeDeepCopy()
                .Union(summaries.MakeDeepCopy()).ToArray();
            _overview.OnNext(summary);

            LogChange(new QueryRetreived<RvTimesheetSummary>(summaries));
        }

        public IObservable<RvTimesheetDefaultNarrative[]> Lookup(LookupDefaultTimeslipNarratives query)
        {
            // SelectMany splits the array into single items, and each item triggers one emission
            // of the whole current default list. For example, three results give three emissions,
            // and an empty result gives none.
            return DoWork(_cmdService.Run(query))
                .SelectMany(n => n)
                .Do(narrative => Narratives.SpecifyDefaultNarrative(narrative.DefaultTimeslipNarrative))
                .Select(_ => Narratives.Default.Value());
        }

        public IObservable<RvTimesheetRecentNarrative[]> Lookup(LookupRecentTimeslipNarratives query)
        {
            // Same pattern as the default lookup: each recent narrative is logged with its date,
            // and then the current recent list is emitted.
            return DoWork(_cmdService.Run(query))
                .SelectMany(n => n)
                .Do(narrative => Narratives.LogRecentNarrative(narrative.Text, narrative.TextDate))
                .Select(_ => Narratives.Recent.Value());
        }

        public IObservable<RvActvityForUser[]> Lookup(LookupTimeslipActivitiesForUser query)
        {
            return DoWork(_cmdService.Run(query))
                .Do(a => DownloadActivities(a));
        }

        public void DownloadActivities(RvActvityForUser[] activities)
        {
            // Unlike statistics, activities replace the previous snapshot outright, and no change
            // is logged.
            _activities.OnNext(activities.MakeDeepCopy());
        }

        public IObservable<RvChargeLevelOption[]> Lookup(LookupChargeLevelOptions query)
        {
            return DoWork(_cmdService.Run(query))
                .Do(s => DownloadChargeLevelOptions(s));
        }

        public void DownloadChargeLevelOptions(RvChargeLevelOption[] chargeLevels)
        {
            // Replaces rather than merges, then logs the raw input.
            _chargeLevels.OnNext(chargeLevels.MakeDeepCopy());
            LogChange(new QueryRetreived<RvChargeLevelOption>(chargeLevels));
        }

        public void CreateTimeslip(RvTimeslip rvTimeslip)
        {
            // Concat does not check for an existing ID, so creating the same slip twice leaves two
            // entries.
            Summaries = Summaries.Concat(new[] {rvTimeslip.MakeDeepCopy()}).ToArray();
            LogChange(new TimeslipCreated(rvTimeslip));

            // The new slip's note is recorded as a recent narrative under its item date.
            Narratives.LogRecentNarrative(rvTimeslip.Note, rvTimeslip.ItemDate);
        }

        public void UpdateTimeslip(RvTimeslip updated)
        {
            // The work is done on a copy that is assigned back only at the end. When no ID
            // matches, the exception leaves Summaries and Narratives unchanged.
            var summaries = Summaries.MakeDeepCopy();
            var existing = summaries.FirstOrDefault(t => t.ID == updated.ID);
            if (existing == null)
                throw new DomainValidationException("Cannot update a timeslip that doesnt exist");

            // A recent narrative is recorded only when the note text actually changed.
            if (existing.Note != updated.Note)
                Narratives.LogRecentNarrative(updated.Note, updated.ItemDate);

            // Overwrites the matching copy in place, so the new array already holds the update
            // when it is assigned.
            updated.CopyTo(existing);
           
            Summaries = summaries;
            LogChange(new TimeslipUpdated(updated));
        }

        public void SubmitTimeslip(RvTimeslip rvTimeslip)
        {
            var summaries = Summaries.MakeDeepCopy();
            // Finds the copy with the matching ID and marks it submitted inside the new array.
            summaries.FirstOrDefault(t => t.ID == rvTimeslip.ID).Submit();
            Summaries = summaries;
            LogChange(new TimeslipSubmitted(rvTimeslip));
        }

        /// <summary>
        /// Event overload that routes to the timeslip overload, so an update applied from an event
        /// follows the same rules.
        /// </summary>
        public void UpdateTimeslip(TimeslipUpdated @event)
        {
            UpdateTimeslip(@event.Timeslip);
        }

        public void RemoveTimeslip(RvTimeslip rvTimeslip)
        {
            // Except removes the entry found by ID and also drops repeated elements from the
            // result. When no ID matches, the set holds only null and nothing is removed.
            Summaries = Summaries.Except(new[]
            {
                Summaries.FirstOrDefault(w => w.ID == rvTimeslip.ID)
            }).ToArray();

            LogChange(new TimeslipRemoved(rvTimeslip));
        }

        /// <summary>
        /// These handlers repeat the local change and its LogChange without going to the command
        /// service.
        /// </summary>
        public void Apply(RemoveTimeslip @event)
        {
            RemoveTimeslip(@event.Timeslip);
        }

        public void Apply(TimeslipSubmitted @event)
        {
            SubmitTimeslip(@event.Timeslip);
        }

        public void Apply(TimeslipCreated @event)
        {
            CreateTimeslip(@event.Timeslip);
        }
    }
}
