/*
 * Drives the drafts list page: it turns timeslip summaries into cell models, groups them by day,
 * and lets the user open a draft or submit every saved draft at once. Configure seeds the list
 * from its config, and Show wires the commands and subscriptions that keep the list current. Draft
 * query results rebuild the list, a finished bulk submit clears it, and any timeslip command
 * result starts a fresh draft lookup. Every subscription made in Show goes into the returned
 * disposable, so disposing it stops all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.Features.Timesheet.Drafts
{
    public class DraftsListPageModel : RxnViewModel, IViewModelWithCfg<DraftsListPageModel.Cfg>
    {
        /// <summary>
        /// Carried by the submit confirmation question and handled by the reaction set up in Show.
        /// </summary>
        public class SubmitAllAction : IAction, IEvent
        {
        }

        public class Cfg : PropertiesBasedCfg
        {
            /// <summary>
            /// May be null, which UpdateDrafts treats as an empty list.
            /// </summary>
            public IEnumerable<TimeslipSummary> Drafts { get; set; }
        }

        private ICommand _submitAllCommand;

        public ICommand SubmitAllCommand
        {
            get { return _submitAllCommand; }
            private set
            {
                if (Equals(_submitAllCommand, value)) return;
                _submitAllCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _timeslipSelectedCommand;

        public ICommand TimeslipSelectedCommand
        {
            get { return _timeslipSelectedCommand; }
            private set
            {
                if (Equals(_timeslipSelectedCommand, value)) return;
                _timeslipSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        private List<DraftCellModel> _drafts;

        public List<DraftCellModel> Drafts
        {
            get { return _drafts; }
            set
            {
                // Notification is skipped only when the same list instance is assigned again.
                if (Equals(Drafts, value)) return;
                _drafts = value;
                OnPropertyChanged();
            }
        }

        private List<Controls.Grouping.Grouping<DateTime, DraftCellModel>> _draftsGrouped;

        public List<Controls.Grouping.Grouping<DateTime, DraftCellModel>> DraftsGrouped
        {
            get { return _draftsGrouped; }
            set
            {
                if (Equals(DraftsGrouped, value)) return;
                _draftsGrouped = value;
                OnPropertyChanged();
            }
        }

        private bool noDrafts;

        public bool NoDrafts
        {
            get { return noDrafts; }
            set
            {
                if (noDrafts == value) return;
                noDrafts = value;
                OnPropertyChanged();
            }
        }

        public DraftsListPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Drafts";
        }

        public void Configure(Cfg cfg)
        {
            UpdateDrafts(cfg.Drafts);
        }

        public override IDisposable Show()
        {
            var liveBag = new CompositeDisposable();

            // Anything other than a cell model yields no navigation. Every row opens in create
            // mode, and only the new-timeslip row, which has no timeslip, lets the date be
            // changed.
            TimeslipSelectedCommand = _publish.OnExecute<NavigationAction>(selected =>
            {
                var newDraft = selected as DraftCellModel;
                return newDraft == null ? null : _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
                {
                    Timeslip = newDraft?.Timeslip,
                    IsCreateMode = true,
                    ShouldToastValidationWarning = false,
                    CanChangeDate = newDraft?.Timeslip == null
                });
            });
            // Asks for confirmation only when at least one row has a saved timeslip (non-zero id);
            // otherwise it publishes an error instead.
            SubmitAllCommand = _publish.OnExecute<IEvent>(_ => Drafts.Where(s => s.Timeslip != null && s.Timeslip.Id != 0)
                                                             .Select(s => s.Timeslip.Id)
                                                             .ToArray()
                                                             .Any()
                ? new UserQuestion("This will submit all timeslips, making them unchangeable, are you sure?", new SubmitAllAction(), null, "Confirm")
                : (IEvent) new UserError("No Timeslips to submit"));
            this.OnReactionTo<SubmitAllAction>()
                    .Do(_ =>
                    {
                        // The ids are gathered again at the moment the action arrives, because the
                        // list may have changed since the question was asked.
                        var ids = Drafts.Where(s => s.Timeslip != null && s.Timeslip.Id != 0)
                                        .Select(s => s.Timeslip.Id)
                                        .ToArray();
                        if (!ids.Any()) return;

                        // Loading is switched on here and switched off again when the submit
                        // mutation result arrives below.
                        _publish(new ToggleIsLoading());
                        _publish(new SubmitMultipleTimeslipsCommand(ids));
                    })
                    .Until(OnError)
                    .DisposedBy(liveBag);
            _app.Timesheet.TimesheetSubscription.Where(s => s is DraftTimeslipQuery)
                .UpdateUIWith(s =>
                {
                    var draft = s as DraftTimeslipQuery;
                    // Each draft query result replaces the whole list rather than merging into it.
                    UpdateDrafts(draft.DraftTimeslips.TimeslipSummaries);
                })
                .Until(OnError)
                .DisposedBy(liveBag);
            _app.Timesheet.TimesheetSubscription.Where(s => s is SubmitMultipleTimeslipsMutation)
                .UpdateUIWith(s =>
                {
                    _publish(new ToggleOffLoading());
                    // After a successful bulk submit, the list drops to just the new-timeslip row.
                    UpdateDrafts(null);
                })
                .Until(OnError)
                .DisposedBy(liveBag);
            _app.ErrorChannel.Where(s => s.Data is SubmitMultipleTimeslipsMutation)
                .UpdateUIWith(s => { _publish(new UserError("We were unable to save your timeslips. If this problem persists contact and administrator")); })
                .Until(OnError)
                .DisposedBy(liveBag);
            // This only starts a lookup. The resulting DraftTimeslipQuery comes back through the
            // subscription above, which rebuilds the list.
            _app.Timesheet.TimesheetSubscription.Where(s => s is TimeslipCommandResult)
                .Subscribe(_ => { _app.Timesheet.LookupTimeslipDrafts(); })
                .DisposedBy(liveBag);

            return liveBag;
        }

        public void UpdateDrafts(IEnumerable<TimeslipSummary> drafts)
        {
            if (drafts == null) drafts = new List<TimeslipSummary>();

            var timeMode = _app.Settings.TimeCaptureMode;
            // Drafts that are already synced are left out.
            Drafts = drafts.Where(s => !s.IsSynced)
                           .Select(s => new DraftCellModel(s, timeMode))
                           .ToList();
            // Always appended, so the list holds at least this new-timeslip row.
            Drafts.Add(new DraftCellModel(null, timeMode));
            // Assigning null first raises a change notification with no groups before the new
            // grouping is set.
            DraftsGrouped = null;
            // Newest first, with the new-timeslip row dated now, so it falls under today's group.
            // Grouping keeps the sorted order, so a draft from yesterday and two from three days
            // ago give groups for today, yesterday and three days ago, in that order.
            DraftsGrouped = Drafts
                .OrderByDescending(t => t.Timeslip?.ItemDate ?? DateTime.Now)
                .GroupBy(t => t.Timeslip?.ItemDate.Date ?? DateTime.Now.Date)
                .Select(t => new Controls.Grouping.Grouping<DateTime, DraftCellModel>(t.Key, t))
                .ToList();
            NoDrafts = Drafts.Count == 0;
        }
    }
}
