/*
 * Backs a page that lists the parties on a matter, split into responsible staff and all other
 * relationships, with commands to phone, email or map a contact. Configure stores the matter id,
 * summary and party filter. WillAppear then builds the three commands and subscribes to the matter
 * by id, filling Matter, Relationships, Staff and the Show flags as results arrive. A second
 * subscription to matter master queries can set ShowStaff from the matter's options. Both
 * subscriptions end with Until(OnError) and DisposedBy(OnHide), and the commands are rebuilt on
 * every WillAppear call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using BelvoVio.Controls;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using Xamarin.Forms;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public class MatterPartiesPageModel : OutputViewModel, IViewModelWithCfg<MatterDetailsCfg>
    {
        MatterSummary summary;
        Matter matter;
        List<MatterPartyRelationship> relationships;
        List<MatterPartyRelationship> staff;
        int matterId;
        bool showStaff;
        bool showOther;
        ICommand _phoneCommand;
        ICommand _addressCommand;
        ICommand _emailCommand;
        /// <summary>
        /// Chooses which groups are shown: Staff hides other parties and enables role filtering of
        /// staff, Other hides staff.
        /// </summary>
        PartyTypes _partyDisplay;
        bool isConnect;

        public MatterPartiesPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Other Parties";
        }

        /// <summary>
        /// Must run before WillAppear, because WillAppear skips loading the matter while MatterId
        /// is still 0.
        /// </summary>
        public void Configure(MatterDetailsCfg cfg)
        {
            MatterId = cfg.MatterSummary.Id;
            Summary = cfg.MatterSummary;
            PartyDisplay = cfg.PartyDisplay;

            if (PartyDisplay == PartyTypes.Staff)
            {
                PageTitle = "Contact Us";
            }
        }

        public MatterSummary Summary
        {
            get => summary;
            set
            {
                if (Equals(summary, value)) return;
                summary = value;
                OnPropertyChanged();
            }
        }

        public Matter Matter
        {
            get => matter;
            set
            {
                if (Equals(matter, value)) return;
                matter = value;
                OnPropertyChanged();
            }
        }

        public List<MatterPartyRelationship> Relationships
        {
            get => relationships;
            set
            {
                // Equals on two lists compares references, so assigning any new list raises a
                // change even when its items are the same.
                if (Equals(Relationships, value)) return;
                relationships = value;
                OnPropertyChanged();
            }
        }

        public List<MatterPartyRelationship> Staff
        {
            get => staff;
            set
            {
                if (Equals(Staff, value)) return;
                staff = value;
                OnPropertyChanged();
            }
        }

        public int MatterId
        {
            get => matterId;
            set
            {
                if (Equals(matterId, value)) return;
                matterId = value;
                OnPropertyChanged();
            }
        }

        public bool ShowStaff
        {
            get => showStaff;
            set
            {
                if (Equals(showStaff, value)) return;
                showStaff = value;
                OnPropertyChanged();
            }
        }

        public bool ShowOther
        {
            get => showOther;
            set
            {
                if (Equals(showOther, value)) return;
                showOther = value;
                OnPropertyChanged();
            }
        }

        public ICommand PhoneCommand
        {
            get => _phoneCommand;
            set
            {
                if (Equals(_phoneCommand, value)) return;
                _phoneCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand AddressCommand
        {
            get => _addressCommand;
            set
            {
                if (Equals(_addressCommand, value)) return;
                _addressCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand EmailCommand
        {
            get => _emailCommand;
            set
            {
                if (Equals(_emailCommand, value)) return;
                _emailCommand = value;
                OnPropertyChanged();
            }
        }

        public PartyTypes PartyDisplay
        {
            get => _partyDisplay;
            set
            {
                if (_partyDisplay == value) return;
                _partyDisplay = value;
                OnPropertyChanged();
            }
        }

        public bool IsConnect
        {
            get => isConnect;
            set
            {
                if (isConnect == value) return;
                isConnect = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Publishes navigation to this page and records an analytics event tagged with the user's
        /// tenant id.
        /// </summary>
        public void SwapToTab()
        {
            _publish(new NavigationEvent { ToPage = nameof(MatterPartiesPageModel) });
            Analytics.TrackEvent("View Matter Parties", new Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
        }

        public override void WillAppear()
        {
            // Set back to false only inside the matter subscription's handler, once a non-null
            // matter arrives.
            IsLoading = true;
            IsConnect = AppConst.AppVersion.IsConnect();

            // _publish.OnExecute publishes whatever the handler returns. In Connect builds the
            // number is dialled directly, with spaces turned into hyphens, and null is returned.
            // Otherwise the phone call timer page is pushed with the number and matter summary.
            PhoneCommand = _publish.OnExecute(phoneNumber =>
            {
                // connect doesn't have timers so just dial number without recording time worked
                var number = phoneNumber as string;
                if (AppConst.AppVersion.IsConnect())
                {
                    BrowserExtensions.PlacePhoneCall(number?.Replace(" ", "-"));

                    return null;
                }
                else
                {
                    return _nav.Push<PhoneCallTimerTabbedPageModel, PhoneCallTimerTabbedPageModel.Cfg>(
                        new PhoneCallTimerTabbedPageModel.Cfg
                        {
                            PhoneNumber = number,
                            Matter = Summary
                        });
                }
            });

            // A plain Command is used here because navigation happens later, inside the send-email
            // callback, which publishes it explicitly. Matter must already be loaded, since the
            // subject reads Matter.Title and Matter.FileNumber.
            EmailCommand = new Command(input =>
            {
                var email = input as string;
                // Captured at the tap, so TimeWorked is the time from the tap until the callback
                // runs; a tap at 10:00:00 with the callback at 10:03:30 gives 3 minutes 30
                // seconds.
                var startDate = DateTime.Now;

                BrowserExtensions.SendEmail(email, $"{Matter.Title} [{Matter.FileNumber}]", () =>
                {
                    // Connect builds record no time, so no timeslip page is opened after the
                    // email.
                    if (AppConst.AppVersion.IsConnect())
                        return;

                    var slip = new TimeslipSummary
                    {
                        ItemDate = DateTime.Today,
                        TimeWorked = DateTime.Now - startDate
                    }.AssociateMatter(Summary);

                    // Opens a new timeslip in create mode for this matter. The activity comes from
                    // the email default setting, or is null if that setting is absent, and the
                    // notes name the recipient.
                    _publish(_nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(
                            new TimeslipPageModel.Cfg
                            {

                                Activity = _app.Settings.EmailDefaultActivity?.StringValue,
                                CanEditActivity = true,
                                CanChangeDate = true,
                                IsCreateMode = true,
                                Notes = $"Email to {email}",
                                Timeslip = slip,
                                ShouldToastValidationWarning = false,
                            }));
                });
            });

            // Pushes a map page for the tapped address; the navigation is published by OnExecute.
            AddressCommand = _publish.OnExecute(address =>
            {
                // display in map
                var formattedAddress = address as string;

                return _nav.Push<MapPageModel, MapPageModel.Cfg>(new MapPageModel.Cfg
                {
                    Address = formattedAddress
                });
            });

            // A MatterId of 0 means Configure has not supplied a matter, so no detail subscription
            // is made.
            if (MatterId != 0)
            {
                _app.Matter.GetFilenumberSubscription(MatterId, OnHide).UpdateUIWith(m =>
                {
                    // Null results are ignored, so the previously shown matter and lists stay in
                    // place.
                    if (m == null) return;

                    Matter = m;

                    // Non-staff relationships are capped at the first 50; with 73 of them,
                    // GetRange(0, 50) keeps items 0 to 49.
                    if (Matter.Relationships.Relationships.Where(t => t.RelationshipType != MatterRelationship.ResponsibleStaff).ToList().Count > 50)
                    {
                        Relationships = Matter.Relationships.Relationships.Where(t => t.RelationshipType != MatterRelationship.ResponsibleStaff).ToList().GetRange(0, 50);
                    }
                    else
                    {
                        Relationships = Matter.Relationships.Relationships.Where(t => t.RelationshipType != MatterRelationship.ResponsibleStaff).ToList();
                    }

                    // contact staff config
                    var definedRoles = _app.Settings.StaffContactFilter?.Split(',').ToList();

                    if (definedRoles == null)
                        definedRoles = new List<string>();

                    // Role filtering applies only when roles are configured and the page shows
                    // staff. Each staff relationship's Individuals list on the loaded Matter is
                    // replaced in place with only the individuals whose MatterRole is listed.
                    if (definedRoles.Count > 0 && PartyDisplay == PartyTypes.Staff)
                    {
                        foreach (var r in Matter.Relationships.Relationships.Where(t => t.RelationshipType == MatterRelationship.ResponsibleStaff))
                        {
                            var newList = new List<MatterIndividual>();

                            foreach (var ind in r.Individuals)
                            {
                                if (definedRoles.Contains(ind.MatterRole))
                                {
                                    newList.Add(ind);
                                }
                            }

                            r.Individuals = newList;
                        }
                    }

                    // Staff relationships get the same cap of 50, and are taken after the role
                    // filtering above has run.
                    if (Matter.Relationships.Relationships.Where(t => t.RelationshipType == MatterRelationship.ResponsibleStaff).ToList().Count > 50)
                    {
                        Staff = Matter.Relationships.Relationships.Where(t => t.RelationshipType == MatterRelationship.ResponsibleStaff).ToList().GetRange(0, 50);
                    }
                    else
                    {
                        Staff = Matter.Relationships.Relationships.Where(t => t.RelationshipType == MatterRelationship.ResponsibleStaff).ToList();
                    }

                    // Staff is shown only when at least one staff relationship exists and the page
                    // is not limited to other parties. Other parties are hidden only in Staff
                    // mode.
                    ShowStaff = Staff != null && Staff.Count > 0 && PartyDisplay != PartyTypes.Other;
                    ShowOther = PartyDisplay != PartyTypes.Staff;
                    IsLoading = false;
                })
                    .Until(OnError)
                    .DisposedBy(OnHide);
            }

            // Reacts only to MatterMasterQuery results. Whichever of this handler and the detail
            // handler above runs last decides ShowStaff.
            _app.Matter.MatterSubscription.Where(s => s is MatterMasterQuery).UpdateUIWith(s =>
            {
                var matterMaster = s as MatterMasterQuery;

                // A query with no matter yields null, which never equals MatterId, so it is
                // skipped like one for another matter.
                if (matterMaster.Matter?.Id != MatterId)
                    return;

                // Without matter options, ShowStaff keeps its current value.
                if (matterMaster.Options?.MatterOptions != null)
                {
                    ShowStaff = matterMaster.Options.MatterOptions.CanShowStaff;
                }
            })
            .Until(OnError).DisposedBy(OnHide);
        }
    }
}
