/*
 * Drives the home screen: a grid of configurable menu buttons with badge counts, and a seven-day
 * strip showing the hours logged on each day of the week around CurrentDate. Show wires up the
 * commands and keeps the drafts and timer badges current from the local database, the settings
 * stream and draft query replies. ShowLongRunning sets up the week strip, the day selection and
 * the timesheet command, then asks for drafts. Day changes travel as published TimeslipDayChanged
 * and PickerDateSelected events, which set CurrentDate; when the date leaves the shown week, the
 * strip is reset and new summaries are requested. Each subscription is added to the
 * CompositeDisposable returned from Show or ShowLongRunning, so disposing it detaches them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using MelnoMex.BelvoVio.Domain.Client.Events;
using BelvoVio.Common;
using BelvoVio.Controls;
using BelvoVio.Features.Apps;
using BelvoVio.Features.Leads;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile.EventSync;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using BelvoVio.Features.BelvoVio_Mobile.Parties;
using BelvoVio.Features.BelvoVio_Mobile.SmartSettings;
using BelvoVio.Features.BelvoVio_Mobile.StaffDetails;
using BelvoVio.Features.BelvoVio_Mobile.Timers;
using BelvoVio.Features.Support;
using BelvoVio.Features.Timesheet.Drafts;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Features.Timesheet.TimesheetList;
using BelvoVio.Features.Timesheet.WeekBrowser;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Parties.PartiesList;
using BelvoVio.Features.Settings;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.GraphQL.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using MatterSummary = BelvoVio.GraphQL.Client.Models.Matter.MatterSummary;
using PartySummary = BelvoVio.GraphQL.Client.Models.Party.PartySummary;
using StaffSummary = BelvoVio.GraphQL.Client.Models.Party.StaffSummary;
using TimesheetSummary = BelvoVio.GraphQL.Client.Models.Timesheet.TimesheetSummary;
using MatterSelected = BelvoVio.Features.Matters.MatterList.MattersListPageModel.MatterSelected;
using TimeslipCreated = BelvoVio.Features.Timesheet.Timeslip.TimeslipPageModel.TimeslipCreated;
using PartySelected = BelvoVio.Features.Parties.PartiesList.PartiesListPageModel.PartySelected;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile
{
    /// <summary>
    /// Page model whose state the bound view reads through property-change notifications; each
    /// setter returns early, without notifying, when the new value equals the old one.
    /// </summary>
    public class MainPageModel : RxnViewModel, IViewModelWithCfg<MainPageModel.Cfg>
    {
        /// <summary>
        /// Handed to Configure; both of its values replace the model's defaults outright.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            /// <summary>
            /// Day the page opens on; Configure copies it into CurrentDate in place of the default,
            /// which is today's date.
            /// </summary>
            public DateTime CurrentDate { get; set; }
            /// <summary>
            /// Weekdays that get an error mark when they are in the past and have no time logged.
            /// Without a cfg the page opens on today with no weekday marked.
            /// </summary>
            public System.DayOfWeek[] PastDaysAsError { get; set; }
        }

        private ICommand supportCommand;
        private ICommand menuItemSelectedCommand;
        private ICommand settings;
        private double _activityGridWidth;
        private int draftsCount;
        private MenuButton[] menuItems;
        /// <summary>
        /// Hash of the JSON form of the menu buttons last applied from the settings stream; a
        /// settings value whose buttons hash the same is ignored.
        /// </summary>
        private int menuHash;
        /// <summary>
        /// Date part of the clock at construction, so the page starts on today when Configure is
        /// not called.
        /// </summary>
        private DateTime currentDate = DateTime.Now.Date;
        private string currentDay;
        /// <summary>
        /// Start of the week the strip currently shows; while it is null, the week filter in
        /// SetupWeekBrowser lets any date through.
        /// </summary>
        private DateTime? currentStartOfWeek;
        /// <summary>
        /// Set to true when a summary lookup is sent and back to false when a TimesheetSummaryQuery
        /// reply arrives.
        /// </summary>
        private bool lookingUpSummary;
        /// <summary>
        /// Seven cells for the shown week, mutated in place by summary replies and week changes;
        /// the array itself is created in SetupWeekBrowser.
        /// </summary>
        private BrowseWeekPageModel.TimeslipForDayInfo[] hoursForDaysInWeek;
        /// <summary>
        /// Empty by default, so the Contains checks in the week strip have an array to test when no
        /// cfg was given.
        /// </summary>
        private System.DayOfWeek[] pastErrorDays = new System.DayOfWeek[0];
        private ICommand nextWeekCommand;
        private ICommand previousWeekCommand;
        private ICommand changeToDateCommand;
        private ICommand showTimesheetCommand;
        /// <summary>
        /// Latest draft timeslips from a DraftTimeslipQuery; it starts empty, so the Drafts button
        /// falls back to starting a new timeslip.
        /// </summary>
        private IEnumerable<TimeslipSummary> _drafts;
        private IOpenApps _apps;

        public ICommand SupportCommand
        {
            get => supportCommand;
            set
            {
                if (Equals(supportCommand, value)) return;
                supportCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand MenuItemSelectedCommand
        {
            get => menuItemSelectedCommand;
            private set
            {
                if (Equals(menuItemSelectedCommand, value)) return;
                menuItemSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand SettingsCommand
        {
            get => settings;
            private set
            {
                if (Equals(settings, value)) return;
                settings = value;
                OnPropertyChanged();
            }
        }

        public double ActivityGridWidth
        {
            get => _activityGridWidth;
            private set
            {
                if (_activityGridWidth == value) return;
                _activityGridWidth = value;
                OnPropertyChanged();
            }
        }

        public int DraftsCount
        {
            get => draftsCount;
            set
            {
                if (draftsCount == value) return;
                draftsCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every badge update builds a new array with ToArray, and Equals on arrays compares
        /// references, so each update raises a change even though the button objects are the same
        /// ones.
        /// </summary>
        public MenuButton[] MenuItems
        {
            get => menuItems;
            private set
            {
                if (Equals(MenuItems, value)) return;
                menuItems = value;
                OnPropertyChanged();
            }
        }

        public int MenuHash
        {
            get => menuHash;
            set
            {
                if (menuHash == value) return;
                menuHash = value;
                OnPropertyChanged();
            }
        }

        public DateTime CurrentDate
        {
            get => currentDate;
            private set
            {
                if (DateTime.Equals(currentDate, value)) return;
                currentDate = value;
                OnPropertyChanged();
            }
        }

        public string CurrentDay
        {
            get => currentDay;
            set
            {
                if (string.Equals(currentDay, value, StringComparison.Ordinal)) return;
                currentDay = value;
                OnPropertyChanged();
            }
        }

        public DateTime? CurrentStartOfWeek
        {
            get => currentStartOfWeek;
            private set
            {
                if (Nullable.Equals(CurrentStartOfWeek, value)) return;
                currentStartOfWeek = value;
                OnPropertyChanged();
            }
        }

        public bool IsLookingUpSummary
        {
            get => lookingUpSummary;
            set
            {
                if (lookingUpSummary == value) return;
                lookingUpSummary = value;
                OnPropertyChanged();
            }
        }

        public BrowseWeekPageModel.TimeslipForDayInfo[] HoursForDaysInWeek
        {
            get => hoursForDaysInWeek;
            set
            {
                if (Equals(HoursForDaysInWeek, value)) return;
                hoursForDaysInWeek = value;
                OnPropertyChanged();
            }
        }

        public System.DayOfWeek[] PastErrorDays
        {
            get => pastErrorDays;
            private set
            {
                if (Equals(PastErrorDays, value)) return;
                pastErrorDays = value;
                OnPropertyChanged();
            }
        }

        public ICommand NextWeekCommand
        {
            get => nextWeekCommand;
            private set
            {
                if (Equals(nextWeekCommand, value)) return;
                nextWeekCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand PreviousWeekCommand
        {
            get => previousWeekCommand;
            private set
            {
                if (Equals(previousWeekCommand, value)) return;
                previousWeekCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ChangeToDayCommand
        {
            get => changeToDateCommand;
            private set
            {
                if (Equals(changeToDateCommand, value)) return;
                changeToDateCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ShowTimesheetCommand
        {
            get => showTimesheetCommand;
            private set
            {
                if (Equals(showTimesheetCommand, value)) return;
                showTimesheetCommand = value;
                OnPropertyChanged();
            }
        }

        private IEnumerable<TimeslipSummary> Drafts
        {
            get => _drafts;
            set
            {
                if (Equals(_drafts, value)) return;
                _drafts = value;
                OnPropertyChanged();
            }
        }

        public IOpenApps ExternalApps
        {
            get => _apps;
            set { 
                if (Equals(_apps, value)) return;
                _apps = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The page width is read once here and ActivityGridWidth is not set anywhere else, so it
        /// does not follow later resizes. Badges are filled before the page is shown. The timer
        /// badge counts the InProgressTimer rows in the local database. The drafts badge takes
        /// DraftsCount, which is still 0 at this point and changes only when a draft query reply
        /// arrives.
        /// </summary>
        public MainPageModel(
            AppController app,
            INavigationService<IRxnPageModel> nav,
            IOpenApps externalApps)
            : base(app, nav)
        {
            ExternalApps = externalApps;
            ActivityGridWidth = Application.Current.MainPage.Width;
            PageTitle = "Home";
            Drafts = new List<TimeslipSummary>();
            // A null MenuButtons setting becomes an empty array, so the Any checks below and the
            // later Select calls always have an array to work on.
            MenuItems = _app.Settings.MenuButtons ?? new MenuButton[] { };

            // Select returns the same button objects with Notifications overwritten, and ToArray
            // produces a new array for MenuItems.
            if (MenuItems.Any(s => s.Type == MenuButtonType.Timer_List))
            {
                MenuItems = MenuItems.Select(s =>
                {
                    if (s.Type == MenuButtonType.Timer_List)
                    {
                        s.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();
                    }

                    return s;
                }).ToArray();
            }

            if (MenuItems.Any(s => s.Type == MenuButtonType.Drafts))
            {
                MenuItems = MenuItems.Select(s =>
                {
                    if (s.Type == MenuButtonType.Drafts)
                    {
                        s.Notifications = DraftsCount;
                    }

                    return s;
                }).ToArray();
            }
        }

        /// <summary>
        /// Copies the cfg's date and error weekdays over the defaults; SetupDayToggle and
        /// SetupWeekBrowser read both values when they run.
        /// </summary>
        public void Configure(MainPageModel.Cfg cfg)
        {
            CurrentDate = cfg.CurrentDate;
            PastErrorDays = cfg.PastDaysAsError;
        }

        /// <summary>
        /// Sets up what must stay live while the page is visible and returns one
        /// CompositeDisposable holding all of it; each stream also ends through Until(this).
        /// </summary>
        public override IDisposable Show()
        {
            var onHide = new System.Reactive.Disposables.CompositeDisposable();

            // OnExecute builds a command that publishes whatever its lambda returns, here the
            // navigation action, so the push goes through the publish pipeline.
            SupportCommand = _publish.OnExecute(_ => _nav.Push<SupportEmailPageModel>()).DisposedBy(onHide);
            // Settings opens with a cfg for a duration-mode time picker whose base time is
            // TimeSpan.MaxValue.
            SettingsCommand = _publish.OnExecute(_ => _nav.Push<SettingsPageModel, SettingsPageModel.Cfg>(new BelvoVio.Features.Settings.SettingsPageModel.Cfg(){SettingsCfg = new object[]{new SelectTimePageModel.Cfg {BaseTime = TimeSpan.MaxValue, SelectionMode = TimeMode.Duration}}})).DisposedBy(onHide);
            SetupMenuGrid(onHide);
            SetupListSelectionReactions(onHide);
            
            // LocalDb.Stream carries the type of each table that changed. Only InProgressTimer
            // changes recount the timer badge, and nothing happens when the menu has no timer list
            // button.
            LocalDb.Stream.Where(s => s == typeof(InProgressTimer)).UpdateUIWith(s =>
            {
                var timerButton = MenuItems?.FirstOrDefault(t => t.Type == MenuButtonType.Timer_List);
                if (timerButton == null) return;
                MenuItems = MenuItems.Select(m =>
                {
                    if (m.Type == MenuButtonType.Timer_List)
                    {
                        m.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();
                    }

                    return m;
                }).ToArray();
            }).Until(this).DisposedBy(onHide);

            // DistinctUntilChanged drops repeats of the same MenuButtons value. The JSON hash
            // check below also skips a new array whose content matches the one last applied, so an
            // equal menu is not applied again.
            _app.Settings.Stream.DistinctUntilChanged(s => s.MenuButtons).UpdateUIWith(s =>
            {
                if (s.MenuButtons.ToJson().GetHashCode() != MenuHash)
                {
                    // Buttons fresh from settings carry their own Notifications, so both badges
                    // are recomputed before the new hash is stored.
                    MenuItems = s.MenuButtons;
                    MenuItems = MenuItems?.Select(m =>
                    {
                        if (m.Type == MenuButtonType.Drafts)
                        {
                            m.Notifications = DraftsCount;
                        }

                        if (m.Type == MenuButtonType.Timer_List)
                        {
                            m.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();
                        }

                        return m;
                    }).ToArray();
                    MenuHash = s.MenuButtons.ToJson().GetHashCode();
                }
            }).Until(this).DisposedBy(onHide);

            // Replies to LookupTimeslipDrafts land here. Each one replaces Drafts and DraftsCount,
            // then refreshes both badges.
            _app.Timesheet.TimesheetSubscription.Where(s => s is DraftTimeslipQuery).UpdateUIWith(
                r =>
                {
                    var query = (DraftTimeslipQuery) r;

                    Drafts = query.DraftTimeslips.TimeslipSummaries;
                    DraftsCount = Drafts.Count();
                    MenuItems = MenuItems?.Select(m =>
                    {
                        if (m.Type == MenuButtonType.Drafts)
                        {
                            m.Notifications = DraftsCount;
                        }

                        if (m.Type == MenuButtonType.Timer_List)
                        {
                            m.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();
                        }

                        return m;
                    }).ToArray();
                }).Until(this).DisposedBy(onHide);

            return onHide;
        }

        /// <summary>
        /// Runs the heavier setup inside RrObservable.Create and emits the CompositeDisposable to
        /// dispose on hide. SetupWeekBrowser runs first because it creates HoursForDaysInWeek and
        /// subscribes to CurrentDate changes and summary replies. SetupDayToggle then sets
        /// CurrentDate straight away and sends a summary lookup, and the week browser handles both.
        /// </summary>
        public override IObservable<IDisposable> ShowLongRunning()
        {
            return RrObservable.Create<System.Reactive.Disposables.CompositeDisposable>(() =>
            {
                var onHide = new System.Reactive.Disposables.CompositeDisposable();

                SetupWeekBrowser(onHide);
                SetupDayToggle(onHide);

                // The command ignores its parameter and swaps to the timesheet list opened on the
                // page's CurrentDate.
                ShowTimesheetCommand = _publish.OnExecute(atDate =>
                        _nav.Swap<TimesheetListPage, TimesheetListSimplePageModel,
                            TimesheetListPageModel.Cfg>(new TimesheetListPageModel.Cfg
                        {
                            IsRVMobile = true,
                            CurrentDate = CurrentDate
                        }, true))
                    .DisposedBy(onHide);
                
                // The reply comes back as a DraftTimeslipQuery and fills the drafts badge through
                // the subscription made in Show.
                _app.Timesheet.LookupTimeslipDrafts();
                return onHide;
            });
        }

        /// <summary>
        /// Keeps CurrentDate and CurrentDay in line with day-change and date-picker events, asks
        /// for the current week's summaries, and builds the week navigation commands. Those
        /// commands only publish TimeslipDayChanged events, which the first subscription here turns
        /// back into CurrentDate.
        /// </summary>
        private void SetupDayToggle(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // StartWith emits the present CurrentDate at once, so CurrentDay is filled before any
            // event arrives; incoming dates are cut to their date part.
            this.OnReactionTo<TimesheetListPageModel.TimeslipDayChanged>()
                .Select(selected => selected.Date.Date)
                .StartWith(CurrentDate)
                .UpdateUIWith(date =>
                {
                    CurrentDate = date;
                    CurrentDay = date.DayOfWeek.ToString();
                })
                .Until(this)
                .DisposedBy(onHide);

            // Picker selections set CurrentDate directly, keeping any time part. A
            // TimeslipDayChanged is handled here as well, on the UI scheduler, besides the
            // subscription above.
            Observable.Merge(this.OnReactionTo<TimesheetListPageModel.TimeslipDayChanged>(RxRvApp.UIScheduler)
                .Select(p => p.Date),
                    this.OnReactionTo<DatePickerPageModel.PickerDateSelected>().Select(p => p.Selected))
                .Do(selected => { OnVerbose("Current date: {0}", selected); })
                .Do(selected =>
                {
                    CurrentDate = selected;
                    CurrentDay = selected.DayOfWeek.ToString();
                })
                .Until(this)
                .DisposedBy(onHide);

            // A picked date also pops the picker page off the navigation stack.
            this.OnReactionTo<DatePickerPageModel.PickerDateSelected>()
                .Do(date => _publish(_nav.Pop()))
                .Until(this)
                .DisposedBy(onHide);


            // Lookup timesheet summaries for the week
            IsLookingUpSummary = true;
            // The range runs from the day GetDayInWeekFor returns for "mon" to the one it returns
            // for "sun", both taken from CurrentDate.
            _app.Timesheet.LookupTimesheetSummaries(
                CurrentDate.GetDayInWeekFor("mon"), 
                CurrentDate.GetDayInWeekFor("sun"));

            // Announces the starting day, so pages listening for TimeslipDayChanged line up with
            // it.
            _publish(new TimesheetListPageModel.TimeslipDayChanged(){ Date = CurrentDate});
            
    
            // Stepping a week moves the date by seven days, for example Wednesday the 5th to
            // Wednesday the 12th, so the selected weekday is kept. CurrentDate changes only when
            // the published event comes back through the subscriptions above.
            NextWeekCommand = _publish
                .OnExecute(_ => new TimesheetListPageModel.TimeslipDayChanged { Date = CurrentDate + TimeSpan.FromDays(7) })
                .DisposedBy(onHide);

            PreviousWeekCommand = _publish
                .OnExecute(_ => new TimesheetListPageModel.TimeslipDayChanged { Date = CurrentDate - TimeSpan.FromDays(7) })
                .DisposedBy(onHide);

            // A null parameter yields null instead of an event. Otherwise the tapped date's
            // weekday name is resolved against CurrentDate with GetDayInWeekFor, so the result is
            // that weekday relative to the current date, not the tapped date itself.
            ChangeToDayCommand = _publish
                .OnExecute(toDayDate => toDayDate == null
                    ? null
                    : new TimesheetListPageModel.TimeslipDayChanged
                    {
                        Date = CurrentDate.GetDayInWeekFor(((DateTime) toDayDate).DayOfWeek.ToString())
                    })
                .DisposedBy(onHide);
        }

        /// <summary>
        /// Maintains the seven-day strip: it creates the cells, fills them from summary replies,
        /// and resets them when CurrentDate leaves the shown week. It requests summaries again on a
        /// week change or on any listed event that may alter the time logged. It also sets the
        /// drafts badge to 0 after a bulk submit.
        /// </summary>
        private void SetupWeekBrowser(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            // Event types after which the shown totals may be stale. The check compares the exact
            // runtime type, and a match triggers a new lookup for the week of CurrentDate.
            var eventsThatUpdateHoursForWeek = new[]
            {
                typeof(MelnoMex.BelvoVio.Domain.Client.Events.TimeslipCreated),
                typeof(TimeslipUpdated),
                typeof(TimeslipSubmitted),
                typeof(TimeslipRemoved),
                typeof(BelvoVio.Controls.DatePickerPageModel.PickerDateSelected),
                typeof(BelvoVio.Features.Timesheet.Timeslip.TimeslipPageModel.TimeslipCreated),
                typeof(BelvoVio.Features.Timesheet.Timeslip.GeneralTimeslipPage.TimeslipClosed)
            };

            // Summaries are listened for before any lookup below is sent, so no reply is missed.
            _app.Timesheet.TimesheetSubscription.Where(s => s is TimesheetSummaryQuery)
                .UpdateUIWith((s) =>
                {
                    IsLookingUpSummary = false;
                    (s as TimesheetSummaryQuery).TimesheetSummary.Summaries
                        .ForEach(d =>
                        {
                            // Cells are matched on exact DayDate equality, so summary rows for
                            // days outside the strip are skipped.
                            var day = HoursForDaysInWeek.FirstOrDefault(d1 => d1.DayDate == d.Date);
                            if (day == null) return;
                            day.DayDate = d.Date;
                            // A day is an error when the server flags it, or when it lies before
                            // today, its weekday is in PastErrorDays and its total is zero.
                            day.HasError = (d.HasError || ((d.Date.Date < DateTime.Now.Date) && PastErrorDays.Contains(d.Date.DayOfWeek) &&
                                                           d.TotalForDay == TimeSpan.Zero));
                            day.TotalHours = d.TotalForDay.ToString(AppConst.TimeFormatString);
                            // A warning is set when the day's hours fall below
                            // ExpectedHoursPerDay, for example 6.5 against an expected 7.5.
                            day.HasWarning = (decimal) d.TotalForDay.TotalHours < _app.Settings.ExpectedHoursPerDay;
                        });
                })
                .Until(this)
                .DisposedBy(onHide);

            // The cells start on today's week: the day GetDayInWeekFor returns for "Mon", plus 0
            // to 6 days. The summary handler above searches these cells, so it finds nothing until
            // they exist.
            HoursForDaysInWeek = Enumerable.Range(0, 7).Select(offset => new BrowseWeekPageModel.TimeslipForDayInfo
            {
                DayDate = DateExtensions.GetDayInWeekFor(System.DateTime.Now, "Mon").AddDays(offset)
            }).ToArray();

            // Two sources feed one lookup: changes of CurrentDate that leave the shown week, and
            // any of the listed events, which map to CurrentDate. Each date that comes through
            // sets the busy flag and requests summaries for its Monday-to-Sunday range on the
            // background scheduler.
            Observable.Merge(
                    this.OnReaction(true, RxRvApp.BackgroundScheduler, x => x.CurrentDate).Select(
                            properties => properties.ValueOf<BrowseWeekPageModel, DateTime>(p => p.CurrentDate))
                        .Where(day =>
                        {
                            // A date passes only if it lies outside the seven days from
                            // CurrentStartOfWeek. With a start of Monday the 3rd, Wednesday the
                            // 5th is 2 days in and is dropped, while Monday the 10th is 7 days in
                            // and passes.
                            if (!this.CurrentStartOfWeek.HasValue) return true;
                            var relativeDayInWeek = day - this.CurrentStartOfWeek.Value;
                            if (relativeDayInWeek >= TimeSpan.Zero && relativeDayInWeek < TimeSpan.FromDays(7))
                                return false;
                            return true;
                        })
                        .UpdateUIWith(day =>
                        {
                            // On a new week, each cell loses its total and error flag, past days
                            // whose weekday is in PastErrorDays are marked as errors again, and
                            // the cell gets its new date; cur counts from 0 to 6 across the cells
                            // in order.
                            this.CurrentStartOfWeek = DateExtensions.GetDayInWeekFor(day, "mon");
                            var cur = 0;
                            HoursForDaysInWeek.ForEach(d =>
                            {
                                d.TotalHours = null;
                                d.HasError = null;
                                // The weekday test reads the cell's old DayDate, which has the
                                // same weekday as its new one because the cells keep their order.
                                if (this.CurrentStartOfWeek + TimeSpan.FromDays(cur) < DateTime.Now.Date &&
                                    PastErrorDays.Contains(d.DayDate.DayOfWeek))
                                {
                                    d.HasError = true;
                                }

                                d.DayDate = (this.CurrentStartOfWeek.Value + TimeSpan.FromDays(cur++)).Date;
                            });
                        }),
                    this.OnReaction<IEvent>()
                        .Where(t => eventsThatUpdateHoursForWeek.Contains(t.GetType()))
                        .Select(a => CurrentDate))
                .ObserveOn(RxRvApp.BackgroundScheduler)
                .Do(day =>
                {
                    IsLookingUpSummary = true;

                    _app.Timesheet.LookupTimesheetSummaries(
                        day.GetDayInWeekFor("mon"), 
                        day.GetDayInWeekFor("sun"));
                })
                .Until(this)
                .DisposedBy(onHide);

            // After a bulk submit the drafts badge is set to 0 without waiting for a new draft
            // lookup; Drafts and DraftsCount keep their previous values.
            _app.Timesheet.TimesheetSubscription.Where(s => s is SubmitMultipleTimeslipsMutation)
                .UpdateUIWith(s =>
                {
                    MenuItems = MenuItems?.Select(m =>
                    {
                        if (m.Type == MenuButtonType.Drafts)
                        {
                            m.Notifications = 0;
                        }

                        if (m.Type == MenuButtonType.Timer_List)
                        {
                            m.Notifications = LocalDb.SelectAll<InProgressTimer>().Count();
                        }

                        return m;
                    }).ToArray();
                })
                .Until(this)
                .DisposedBy(onHide);
        }

        /// <summary>
        /// Publishes CheckForSmartSettings on every wake, before the base class handles the wake.
        /// </summary>
        public override void Wake()
        {
            _publish(new BelvoVio.Features.BelvoVio_Mobile.SmartSettings.CheckForSmartSettings());
            base.Wake();
        }

        /// <summary>
        /// Reacts to results sent back by the list and timeslip pages. A selection downloads the
        /// item's data and pushes its detail page, and a created timeslip returns the stack to this
        /// page.
        /// </summary>
        private void SetupListSelectionReactions(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            //From commands
            this.OnReactionTo<BelvoVio.Features.Timesheet.Timeslip.TimeslipPageModel.TimeslipCreated>()
                .Where(e => e.FromPhone)
                .Do(_ => _publish(_nav.PopTo(GetType())))
                .Until(this)
                .DisposedBy(onHide);

            //From response
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Where(matterSelected => matterSelected.IsFor(me))
                .Select(selected => selected.Matter)
                .Do(m =>
                {
                    // Matter selections are taken only when IsFor(me) holds, which matches the
                    // AskedBy = me this page sets when it opens the matter list. The detail and
                    // message downloads start before the detail page is pushed.
                    DownloadMatter(m.Id);
                    _publish(_nav.Push<MatterDetailsTabbedPageModel, MatterDetailsTabbedPageModel.Cfg>(
                        new BelvoVio.Features.BelvoVio_Mobile.Matters.MatterDetailsTabbedPageModel.Cfg
                        {
                            Matter = m
                        }));
                    _publish(new ViewMatterEvent(m.FileNumber));
                })
                .Until(this)
                .DisposedBy(onHide);

            //From response
            this.OnReactionTo<StaffListPageModel.StaffSelected>()
                .Select(selected => selected.Staff)
                .Do(cmd =>
                {
                    // Staff selections are not filtered by IsFor, so any StaffSelected event opens
                    // staff details from here.
                    DownloadStaff(cmd.Id);
                    _publish(_nav.Push<StaffDetailsPageModel, StaffDetailsPageModel.Cfg>(
                        new BelvoVio.Features.BelvoVio_Mobile.StaffDetails.StaffDetailsPageModel.Cfg
                        {
                            StaffSummary = cmd
                        }));
                })
                .Until(this)
                .DisposedBy(onHide);

            //From response
            this.OnReactionTo<PartiesListPageModel.PartySelected>()
                .Where(partySelected => partySelected.IsFor(me))
                .Select(selected => selected.Party)
                .Do(p =>
                {
                    // Parties follow the same pattern as matters, with a ViewPartyEvent published
                    // before the push and the party's formatted name used as the page title.
                    DownloadParty(p.Id);
                    _publish(new ViewPartyEvent(p.Id));
                    _publish(_nav.Push<PartyDetailsTabbedPageModel, PartyDetailsTabbedPageModel.Cfg>(
                        new BelvoVio.Features.BelvoVio_Mobile.Parties.PartyDetailsTabbedPageModel.Cfg
                        {
                            Summary = p,
                            Title = p.FormattedName
                        }));
                })
                .Until(this)
                .DisposedBy(onHide);

            // Any created timeslip pops back to this page and requests drafts again. One with
            // FromPhone set also triggers the first handler, so PopTo is published twice for it.
            this.OnReactionTo<BelvoVio.Features.Timesheet.Timeslip.TimeslipPageModel.TimeslipCreated>()
                .Do(_ =>
                {
                    _publish(_nav.PopTo(GetType()));
                    _app.Timesheet.LookupTimeslipDrafts();
                })
                .Until(this)
                .DisposedBy(onHide);
        }

        /// <summary>
        /// Sends three requests for the party by id; their return values are not used here.
        /// </summary>
        private void DownloadParty(int nameId)
        {
            _app.Party.GetPartyById(nameId);
            _app.Party.GetPartyDocuments(nameId);
            _app.Party.GetPartyMessages(nameId);
        }

        /// <summary>
        /// Sends the matter detail and message requests by id; their return values are not used
        /// here.
        /// </summary>
        private void DownloadMatter(int matterId)
        {
            _app.Matter.GetMatterDetails(matterId);
            _app.Matter.GetMatterMessages(matterId);
        }

        private void DownloadStaff(int nameId)
        {
            _app.Party.GetStaffById(nameId);
        }

        /// <summary>
        /// Builds the command bound to the menu grid. The lambda returns the NavigationAction to
        /// publish, or null when navigation happens later or no case matches.
        /// </summary>
        private void SetupMenuGrid(System.Reactive.Disposables.CompositeDisposable onHide)
        {
            MenuItemSelectedCommand = _publish.OnExecute<MenuButton, NavigationAction>(selected =>
            {
                // Uses the strip cell with CurrentDate's weekday to decide whether timeslip pages
                // should warn about exceeding hours.
                var hoursForTheSelectedDay =
                    HoursForDaysInWeek.Where(d => d.DayDate.DayOfWeek == CurrentDate.DayOfWeek);
                // TimeSpan.Parse reads the cell text, treating a missing total as "0", and only
                // the Hours component is compared: "8:15" gives 8, which meets a
                // StandardHoursPerDay of 8.
                var shouldToast = _app.Settings.ShowWarningOnExceedingHours && hoursForTheSelectedDay.Any(d =>
                                      (decimal) TimeSpan.Parse(d.TotalHours ?? "0").Hours >=
                                      _app.Settings.StandardHoursPerDay);
                switch (selected.Type)
                {
                    case MenuButtonType.New_Lead:
                        return _nav.Push<CreateLeadPageModel>();
                    case MenuButtonType.Matters:
                        Analytics.TrackEvent("View Matters List", new Dictionary<string, string>{{ "Tenant", _app.User.TenantId }});
                        return _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(new BelvoVio.Features.Matters.MatterList.MattersListPageModel.Cfg
                        {
                            AskedBy = me
                        });
                    case MenuButtonType.Parties:
                        Analytics.TrackEvent("View Parties List", new Dictionary<string, string>{{ "Tenant", _app.User.TenantId }});
                        return _nav.Push<PartiesListTabbedPageModel, PartiesListPageModel.Cfg>(new BelvoVio.Features.Parties.PartiesList.PartiesListPageModel.Cfg
                        {
                            AskedBy = me
                        });
                    case MenuButtonType.Staff:
                        Analytics.TrackEvent("View Staff List", new Dictionary<string, string>{{ "Tenant", _app.User.TenantId }});
                        return _nav.Push<StaffListPageModel>();
                    case MenuButtonType.External_App:
                        // Opening an external app emits how long it was used. Sessions under 15
                        // seconds are ignored; longer ones offer a new timeslip for that duration.
                        // The push is published from this callback, and the command itself returns
                        // null through the break.
                        ExternalApps.Open(AppConst.Apps[selected.App]).Subscribe(duration =>
                        {
                            if (duration < TimeSpan.FromSeconds(15)) return;

                            // An activity of "#default#" counts as no activity, and that case is
                            // logged as a custom timeslip.
                            var externalAppActivity = selected.ActivityInfo?.Activity == "#default#" ? null : selected.ActivityInfo?.Activity;
                            if (externalAppActivity == null)
                            {
                                Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                    {{"Type", "ExternalAppTimer"}, {"Custom", "True"}, { "Tenant", _app.User.TenantId }});
                            }
                            else
                            {
                                Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                    {{"Type", "ExternalAppTimer"}, {"Custom", "False"}, { "Tenant", _app.User.TenantId }});
                            }

                            // A null duration becomes zero, and the note falls back to the
                            // activity when ActivityInfo has no notes.
                            var externalAppTimeslip = new TimeslipSummary {ItemDate = CurrentDate, Note = selected.ActivityInfo?.Notes ?? externalAppActivity, TimeWorked = duration ?? TimeSpan.Zero}
                                .AssociateActivity(new BelvoVio.GraphQL.Client.Models.Timesheet.TimesheetActivity {StringValue = externalAppActivity});

                            if (selected.ActivityInfo?.DefaultMatter != null)
                            {
                                externalAppTimeslip = externalAppTimeslip.AssociateMatter(selected.ActivityInfo.DefaultMatter);
                            }

                            _publish(_nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(
                                new TimeslipSimplePageModel.SimpleCfg
                                {
                                    StartDate = CurrentDate,
                                    ShouldToastValidationWarning = shouldToast,
                                    Activities = selected.ActivityInfo?.Activities,
                                    Activity = externalAppActivity,
                                    CanEditMatter = true,
                                    IsCreateMode = true,
                                    Duration = selected.ActivityInfo?.DefaultDuration,
                                    RequireMatter = !(selected.ActivityInfo?.NoMatter ?? false),
                                    Timeslip = externalAppTimeslip
                                }));
                        });
                        break;
                    case MenuButtonType.Phone:
                        Analytics.TrackEvent("View Phone Dialler", new Dictionary<string, string>{{ "Tenant", _app.User.TenantId }});
                        return _nav.Push<PhoneCallTimerTabbedPageModel>();
                    case MenuButtonType.Timeslip:
                        
                        // Without ActivityInfo the full timeslip page opens; otherwise the simple
                        // page opens with a prefilled timeslip.
                        if (selected.ActivityInfo == null)
                        {
                            Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                {{"Type", "Default"}, {"Custom", "False"}, { "Tenant", _app.User.TenantId }});
                            return _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
                            {
                                StartDate = CurrentDate,
                                ShouldToastValidationWarning = _app.Settings.ShowWarningOnExceedingHours & shouldToast
                            });
                        }

                        var timeslipActivity = selected.ActivityInfo.Activity == "#default#" ? null : selected.ActivityInfo.Activity;
                        if (timeslipActivity == null)
                        {
                            Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                {{"Type", "Default"}, {"Custom", "True"}, { "Tenant", _app.User.TenantId }});
                        }
                        else
                        {
                            Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                {{"Type", "Default"}, {"Custom", "False"}, { "Tenant", _app.User.TenantId }});
                        }
                         
                        // TimeWorked comes from the button's DefaultDuration, or else from
                        // DefaultDurationMinutes in settings; a setting of 6 gives six minutes.
                        var timeslip = new TimeslipSummary {ItemDate = CurrentDate, Note = selected.ActivityInfo.Notes ?? timeslipActivity, TimeWorked = selected.ActivityInfo.DefaultDuration ?? TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes)}
                            .AssociateActivity(new BelvoVio.GraphQL.Client.Models.Timesheet.TimesheetActivity {StringValue = timeslipActivity});

                        if (selected.ActivityInfo.DefaultMatter != null)
                        {
                            timeslip = timeslip.AssociateMatter(selected.ActivityInfo.DefaultMatter);
                        }

                        return _nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(
                            new TimeslipSimplePageModel.SimpleCfg
                            {
                                StartDate = CurrentDate,
                                ShouldToastValidationWarning = shouldToast,
                                Activities = selected.ActivityInfo.Activities,
                                Activity = timeslipActivity,
                                CanEditMatter = true,
                                IsCreateMode = true,
                                Duration = selected.ActivityInfo.DefaultDuration,
                                RequireMatter = !selected.ActivityInfo.NoMatter,
                                Timeslip = timeslip
                            });

                    // Date range reuses the button's activity settings, with "#default#" again
                    // meaning no activity, and passes the default matter and notes straight to the
                    // range page.
                    case MenuButtonType.DateRange:
                        var dateRangeActivity = selected.ActivityInfo.Activity == "#default#" ? null : selected.ActivityInfo.Activity;
                         
                        Analytics.TrackEvent("Start Date Range", new Dictionary<string, string>{{ "Tenant", _app.User.TenantId }});
                        return _nav.Push<DateRangePageModel, DateRangePageModel.Cfg>(new DateRangePageModel.Cfg
                            {
                                StartDate = CurrentDate,
                                ShouldToastValidationWarning = shouldToast,
                                Activities = selected.ActivityInfo.Activities,
                                Activity = dateRangeActivity,
                                Duration = selected.ActivityInfo.DefaultDuration,
                                Matter = selected.ActivityInfo.DefaultMatter,
                                RequireMatter = !selected.ActivityInfo.NoMatter,
                                Notes = selected.ActivityInfo.Notes
                            });
                    // ForInternalUse picks an internal note rather than a message as the default
                    // visibility.
                    case MenuButtonType.File_Note:
                        Analytics.TrackEvent("Start File Note", new Dictionary<string, string>{{ "Custom", "True" }, { "Tenant", _app.User.TenantId }});
                        return _nav.Push<CreateFileNotePageModel, CreateFileNotePageModel.Cfg>(
                            new CreateFileNotePageModel.Cfg
                            {
                                ShouldShowMatterSelection = true,
                                Summary = selected.ActivityInfo?.DefaultMatter,
                                DefaultVisibility = selected.ForInternalUse ? NoteVisibility.Internal_Note : NoteVisibility.Message,
                                FromNotes = false
                            });
                    case MenuButtonType.Client_Note:
                        Analytics.TrackEvent("Start Client Note", new Dictionary<string, string>{{ "Custom", "True" }, { "Tenant", _app.User.TenantId }});
                        return _nav.Push<CreateClientNotePageModel, CreateClientNotePageModel.Cfg>(
                            new CreateClientNotePageModel.Cfg
                            {
                                ShouldShowClientSelection = true,
                                Summary = selected.DefaultParty,
                                FromNotes = false
                            });
                    // Both timer button types open the list of in-progress timers.
                    case MenuButtonType.Timer:
                    case MenuButtonType.Timer_List:
                        Analytics.TrackEvent("Show Timers List", new Dictionary<string, string>{ { "Tenant", _app.User.TenantId } });
                        return _nav.Push<InProgressTimersPageModel>();
                    case MenuButtonType.Drafts:
                        // When drafts exist, the button lists them; with none, it behaves exactly
                        // like the Timeslip button.
                        if (Drafts?.Any() == true)
                        {
                            return _nav.Push<DraftsListPageModel, DraftsListPageModel.Cfg>(new DraftsListPageModel.Cfg
                            {
                                Drafts = Drafts
                            });
                        }
                        else
                        {
                            if (selected.ActivityInfo == null)
                            {
                                Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                    {{"Type", "Default"}, {"Custom", "False"}, { "Tenant", _app.User.TenantId }});
                                return _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
                                {
                                    StartDate = CurrentDate,
                                    ShouldToastValidationWarning = _app.Settings.ShowWarningOnExceedingHours & shouldToast
                                });
                            }

                            var noDraftsActivity = selected.ActivityInfo.Activity == "#default#" ? null : selected.ActivityInfo.Activity;
                            if (noDraftsActivity == null)
                            {
                                Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                    {{"Type", "Default"}, {"Custom", "True"}, { "Tenant", _app.User.TenantId }});
                            }
                            else
                            {
                                Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string>
                                    {{"Type", "Default"}, {"Custom", "False"}, { "Tenant", _app.User.TenantId }});
                            }
                             
                            var noDraftsTimeslip = new TimeslipSummary {ItemDate = CurrentDate, Note = selected.ActivityInfo.Notes ?? noDraftsActivity, TimeWorked = selected.ActivityInfo.DefaultDuration ?? TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes)}
                                .AssociateActivity(new BelvoVio.GraphQL.Client.Models.Timesheet.TimesheetActivity {StringValue = noDraftsActivity});

                            if (selected.ActivityInfo.DefaultMatter != null)
                            {
                                noDraftsTimeslip = noDraftsTimeslip.AssociateMatter(selected.ActivityInfo.DefaultMatter);
                            }

                            return _nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(
                                new TimeslipSimplePageModel.SimpleCfg
                                {
                                    StartDate = CurrentDate,
                                    ShouldToastValidationWarning = shouldToast,
                                    Activities = selected.ActivityInfo.Activities,
                                    Activity = noDraftsActivity,
                                    CanEditMatter = true,
                                    IsCreateMode = true,
                                    RequireMatter = !selected.ActivityInfo.NoMatter,
                                    Duration = selected.ActivityInfo.DefaultDuration,
                                    Timeslip = noDraftsTimeslip
                                });
                        }
                }

                // Types without a case, and External_App after its break, produce no navigation.
                return null;
            }).DisposedBy(onHide);
        }
    }
}
