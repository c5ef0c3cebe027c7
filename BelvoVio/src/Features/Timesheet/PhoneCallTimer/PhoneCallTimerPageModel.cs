/*
 * Runs the keypad side of a phone call timer: it dials numbers, including ones picked from the
 * contact list, and turns each finished call into a new timeslip. Configure copies in the starting
 * number, the matter and the Skype setting. Show listens for ContactSelected events and dials the
 * chosen number. ShowLongRunning builds CallMadeCommand, which takes a call's start and end times,
 * ignores calls shorter than fifteen seconds and otherwise pushes a pre-filled timeslip page.
 * DefaultMatter is set in Configure and read when a call ends, so a matter given in the config is
 * attached to every recorded call.
 */
using System;
using System.Collections.Generic;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Phone;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Result;
using System.Reactive.Disposables;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;
using System.Reactive.Linq;
using Microsoft.Azure.Mobile.Analytics;
using static BelvoVio.Controls.RvContactList;

namespace BelvoVio.Features.Timesheet.PhoneCallTimer
{
    public class PhoneCallTimerPageModel : RxnViewModel, IViewModelWithCfg<PhoneCallTimerPageModel.Cfg>
    {
        /// <summary>
        /// Carries the number to show on the keypad and the matter to charge calls against;
        /// Configure copies both as they are, and a null matter leaves timeslips unassigned.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public string PhoneNumber { get; set; }

            public MatterSummary Matter { get; set; }
        }

        #region Data Bindings
        /// <summary>
        /// Stays null until ShowLongRunning runs, and its private setter means only this class
        /// replaces it.
        /// </summary>
        private System.Windows.Input.ICommand callMadeCommand;

        public System.Windows.Input.ICommand CallMadeCommand
        {
            get => callMadeCommand;
            private set
            {
                if (Equals(callMadeCommand, value))
                {
                    return;
                }

                callMadeCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Has a public setter and no assignment in this class, so it stays null unless set from
        /// outside; the contact handler uses ?. so a null command skips the dial.
        /// </summary>
        private System.Windows.Input.ICommand makeCallCommand;

        public System.Windows.Input.ICommand MakeCallCommand
        {
            get => makeCallCommand;
            set
            {
                if (Equals(makeCallCommand, value))
                {
                    return;
                }

                makeCallCommand = value;
                OnPropertyChanged();
            }
        }

        private string selectedPhone;

        public string SelectedPhone
        {
            get => selectedPhone;
            set
            {
                if (string.Equals(selectedPhone, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedPhone = value;
                OnPropertyChanged();
            }
        }

        private IDialNumbers osPhoneDialler;

        public IDialNumbers OsPhoneDialler
        {
            get => osPhoneDialler;
            private set
            {
                if (Equals(osPhoneDialler, value))
                {
                    return;
                }

                osPhoneDialler = value;
                OnPropertyChanged();
            }
        }

        private MatterSummary defaultMatter;

        public MatterSummary DefaultMatter
        {
            get => defaultMatter;
            set
            {
                if (Equals(defaultMatter, value))
                {
                    return;
                }
                defaultMatter = value;
                OnPropertyChanged();
            }
        }

        private bool useSkype;

        public bool UseSkype
        {
            get => useSkype;
            set
            {
                if (useSkype == value)
                {
                    return;
                }

                useSkype = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The dialler is stored once here and cannot be replaced from outside, since its setter is
        /// private.
        /// </summary>
        public PhoneCallTimerPageModel(AppController app, INavigationService<IRxnPageModel> nav, IDialNumbers phoneDialer)
            : base(app, nav)
        {
            PageTitle = "Keypad";
            Icon = "keypad.png";
            OsPhoneDialler = phoneDialer;
        }
        #endregion

        public void Configure(Cfg cfg)
        {
            SelectedPhone = cfg.PhoneNumber;
            DefaultMatter = cfg.Matter;
            // The Skype preference is read at configure time, so later settings changes reach this
            // page only on the next Configure.
            UseSkype = _app.Settings.UseSkypeForBusiness;
        }

        public override IDisposable Show()
        {
            var subs = new CompositeDisposable();

            // Picking a contact sets the number and dials straight away; the subscription is added
            // to subs, so disposing the value Show returns stops it.
            this
                .OnReactionTo<SelectContactPageModel.ContactSelected>()
                .UpdateUIWith(p =>
                {
                    SelectedPhone = p.Phone;
                    MakeCallCommand?.Execute(SelectedPhone);
                })
                .Until(OnError)
                .DisposedBy(subs);

            return subs;
        }

        public override IObservable<IDisposable> ShowLongRunning()
        {
            return RrObservable.Create<IDisposable>(() =>
            {
                // The activity is read once per run and captured by the command, so every timeslip
                // from this command uses the same value for both its note and its activity, even
                // if settings change later.
                var activity = _app.Settings.PhoneCallDefaultActivity?.StringValue;

                CallMadeCommand = _publish.OnExecute<RvPhoneDialler.CallInfo, IEvent>((RvPhoneDialler.CallInfo callInfo) =>
                {
                    // Example: started 10:00:00 and ended 10:00:20 gives 20 seconds, which passes
                    // the check below; ended 10:00:10 gives 10 seconds and returns null, so no
                    // timeslip page is opened.
                    var duration = callInfo.Ended - callInfo.Started;

                    if (duration < TimeSpan.FromSeconds(15))
                    {
                        return null;
                    }

                    var ts = new TimeslipSummary
                    {
                            ItemDate = callInfo.Started,
                            TimeWorked = duration,
                            Note = activity
                        }
                        .AssociateActivity(new TimesheetActivity { StringValue = activity });

                    // Without a default matter the timeslip is left unassigned; the pushed page
                    // allows the matter to be edited either way.
                    if (DefaultMatter != null)
                    {
                        ts.AssociateMatter(DefaultMatter);
                    }

                    Analytics.TrackEvent("Start Timeslip", new Dictionary<string, string> { { "Type", "Phone Call" }, { "Tenant", _app.User.TenantId } });

                    // The page opens in create mode with the call duration and a note naming the
                    // dialled number; StartDate is the moment the page is pushed, while ItemDate
                    // above is the call's start time.
                    return _nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(
                        new TimeslipSimplePageModel.SimpleCfg
                        {
                            StartDate = DateTime.Now,
                            CanEditActivity = true,
                            RequireNotes = true,
                            CanEditMatter = true,
                            IsCreateMode = true,
                            Notes = "Call to " + callInfo.Number,
                            Duration = duration,
                            FromPhone = true,
                            Timeslip = ts,
                            ShouldToastValidationWarning = false
                        }, false);
                });

                // Nothing is held open by this run, so an empty disposable is returned, and
                // CallMadeCommand stays assigned afterwards.
                return Disposable.Empty;
            });
        }

        #region Event Handlers
        private void PhoneCallTimerPageModel_OnContactSelected(SelectContactPageModel.ContactSelected p)
        {
            SelectedPhone = p.Phone;
            MakeCallCommand?.Execute(SelectedPhone);
        }
        #endregion

        public class PhoneCallCompleled : IEvent
        {
        }
    }
}
