/*
 * Page model that lists up to 20 individuals related to an organisation party and offers commands
 * to phone, email or map them. Configure copies NameId and Party from a PartyDetailsCfg. Show
 * reads NameId, so Configure has to run first. Show builds the three commands and, when NameId is
 * non-zero, subscribes to the party stream, passing each update through UpdateData into Contacts.
 * The disposable that Show returns ends that subscription, and SwapToTab publishes a navigation
 * event and records an analytics event tagged with the tenant id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.Client.Models.Party;
using Xamarin.Forms;
using BelvoVio.Controls;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.Timeslip;
using Microsoft.Azure.Mobile.Analytics;


namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
    public class PartyContactsPageModel : OutputViewModel, IViewModelWithCfg<PartyDetailsCfg>
    {
        /// <summary>
        /// Zero means Show makes no data subscription, so Contacts stays unset.
        /// </summary>
        int nameId;
        PartySummary party;
        string title;
        HtmlWebViewSource mapURL;
        /// <summary>
        /// UpdateData only ever assigns lists of at most 20 items.
        /// </summary>
        List<Individual> partyContacts;
        ICommand phoneCommand;
        ICommand emailCommand;
        ICommand addressCommand;

        public int NameId
        {
            get => nameId;
            set
            {
                if (nameId == value)
                    return;

                nameId = value;
                OnPropertyChanged();
            }
        }

        public PartySummary Party
        {
            get => party;
            set
            {
                if (Equals(party, value))
                    return;

                party = value;
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get => title;
            set
            {
                if (title == value)
                    return;

                title = value;
                OnPropertyChanged();
            }
        }

        public HtmlWebViewSource MapURL
        {
            get => mapURL;
            set
            {
                if (Equals(mapURL, value))
                    return;

                mapURL = value;
                OnPropertyChanged();
            }
        }

        public List<Individual> Contacts
        {
            get => partyContacts;
            set
            {
                if (Equals(Contacts, value))
                    return;

                partyContacts = value;
                // MaxContacts is computed from Contacts and has no setter, so its change notice is
                // raised here, before Contacts' own.
                OnPropertyChanged(nameof(MaxContacts));
                OnPropertyChanged();
            }
        }

        public ICommand PhoneCommand
        {
            get => phoneCommand;
            set
            {
                if (Equals(phoneCommand, value))
                    return;

                phoneCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand AddressCommand
        {
            get => addressCommand;
            set
            {
                if (Equals(addressCommand, value))
                    return;

                addressCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand EmailCommand
        {
            get => emailCommand;
            set
            {
                if (Equals(emailCommand, value))
                    return;

                emailCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True once the 20-item cap in UpdateData has been reached: 35 related individuals are
        /// trimmed to 20, which gives true, while 19 gives false and null gives false.
        /// </summary>
        public bool MaxContacts => Contacts != null && Contacts.Count >= 20;

        public PartyContactsPageModel(GraphQL.App.AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
        }

        /// <summary>
        /// Show reads NameId, so this has to run before Show for data to load.
        /// </summary>
        public void Configure(PartyDetailsCfg cfg)
        {
            NameId = cfg.NameId;
            Party = cfg.Summary;
        }


        public void SwapToTab()
        {
            _publish(new NavigationEvent { ToPage = nameof(PartyContactsPageModel) });
            Analytics.TrackEvent("View Party Contacts", new Dictionary<string, string>{{"Tenant", _app.User.TenantId},});
        }


        public override IDisposable Show()
        {
            var disposable = new CompositeDisposable();

            // The command parameter is taken as the phone number string; a non-string parameter
            // becomes null through the `as` cast.
            PhoneCommand = _publish.OnExecute((phoneNumber) =>
                _nav.Push<PhoneCallTimerTabbedPageModel, PhoneCallTimerTabbedPageModel.Cfg>(
                    new PhoneCallTimerTabbedPageModel.Cfg { PhoneNumber = phoneNumber as string }));

            EmailCommand = new Command(input =>
            {
                var email = input as string;
                // The start time is taken when the command runs, and the elapsed time is measured
                // from it inside the callback passed to SendEmail.
                var startDate = DateTime.Now;
                BrowserExtensions.SendEmail(email, string.Empty, () =>
                {
                    // In the Connect app version no timeslip page is opened after emailing.
                    if (AppConst.AppVersion.IsConnect())
                        return;
                    
                    // TimeWorked and Duration are each computed separately from startDate, so they
                    // can differ slightly. A command run at 10:00:00 with the callback at 10:04:30
                    // gives about 4m30s for both.
                    var timesheetEntry = new GraphQL.Client.Query.Result.TimeslipSummary
                    {
                        ItemDate = System.DateTime.Today,
                        TimeWorked = System.DateTime.Now - startDate
                    };

                    // The draft timeslip is in create mode with the date and activity editable,
                    // and it is prefilled with the email address in Notes and the current Party.
                    _publish(_nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(
                        new TimeslipPageModel.Cfg
                        {
                            Activity = _app.Settings.EmailDefaultActivity?.StringValue,
                            Duration = System.DateTime.Now - startDate,
                            CanEditActivity = true,
                            CanChangeDate = true,
                            IsCreateMode = true,
                            Notes = "Email to " + email,
                            PartySummary = Party,
                            Timeslip = timesheetEntry,
                            ShouldToastValidationWarning = false
                        }));
                });
            });

            // The parameter is cast to string and passed as the address for the map page.
            AddressCommand = _publish.OnExecute((address) => _nav.Push<MapPageModel, MapPageModel.Cfg>(new MapPageModel.Cfg { Address = address as string }));

            if (NameId != 0)
            {
                // Each update is applied on the UI through UpdateData, and errors go to OnError.
                // The subscription is added to the disposable returned below.
                _app.Party.GetNameSubscription(NameId)
                    .UpdateUIWith(UpdateData, duringScheduler: null)
                    .Until(e => OnError(e))
                    .DisposedBy(disposable);
            }

            // The caller owns this disposable. Disposing it stops further contact updates.
            return disposable;
        }


        /// <summary>
        /// Updates with no related individuals, or for parties that are not an Organisation, return
        /// early. In those cases Contacts keeps its old value and IsLoading is left as it was.
        /// </summary>
        private void UpdateData(GraphQL.Client.Models.Party.Party m)
        {
            if (m.RelatedIndividuals == null)
                return;

            var organisation = m as Organisation;
            if (organisation == null)
                return;

            // A new list instance is filled, then assigned, so the setter's equality check passes
            // and change notifications fire with the contacts in it.
            var contacts = new List<Individual>();

            if (IEnumerableExtensions.Count(organisation.RelatedIndividuals) >= 20)
            {
                // GetRange(0, 20) keeps the first 20 in source order. With 25 related individuals,
                // items 0–19 are kept. Exactly 20 takes this branch with the same result.
                contacts.AddRange(organisation.RelatedIndividuals.ToList().GetRange(0, 20));
            }
            else
            {
                contacts.AddRange(organisation.RelatedIndividuals.ToList());
            }
            Contacts = contacts;

            // Loading ends only after a contact list has been assigned.
            IsLoading = false;
        }
    }
}
