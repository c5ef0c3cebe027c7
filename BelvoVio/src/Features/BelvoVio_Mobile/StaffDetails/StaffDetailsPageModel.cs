/*
 * Backs a page that shows one staff member: Configure takes a summary and sets the title, and Show
 * builds the page's commands and listens for the full staff record. Show must follow Configure,
 * because it reads the summary's Id. The phone, address and timeslip commands push other pages
 * through the navigation service, while the email command sends a message and then opens a
 * prefilled timeslip. The detail and experience come from the first StaffMasterQuery answer on the
 * party subscription, and the disposable that Show returns ends that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.StaffDetails
{
	public class StaffDetailsPageModel : OutputViewModel, IViewModelWithCfg<StaffDetailsPageModel.Cfg>
	{
		/// <summary>
		/// Null until the first staff answer is taken; Show and the subscription both treat null as
		/// the details not yet being loaded.
		/// </summary>
		Staff _staffDetail;
		StaffSummary _staffSummary;
        List<StaffExperience> _staffExperiences;
        ICommand _phoneCommand;
        ICommand _addressCommand;
        ICommand _emailCommand;
        ICommand _createTimeslipCommand;

		public StaffDetailsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
            // Placeholder title, which Configure replaces with the staff member's formatted name.
            PageTitle = "Staff";
		}


		public void Configure(Cfg cfg)
		{
			StaffSummary = cfg.StaffSummary;
            // A null summary throws here.
            PageTitle = cfg.StaffSummary.FormattedName;
		}

        public Staff StaffDetail
		{
			get
			{
				return _staffDetail;
			}
			set
			{
				// Assigning a value that Equals the current one raises no change notification; the
				// other setters below follow the same rule.
				if (Equals(_staffDetail, value))
				{
					return;
				}
				_staffDetail = value;
				OnPropertyChanged();
			}
		}

		public StaffSummary StaffSummary
		{
			get
			{
				return _staffSummary;
			}
			set
			{
				if (Equals(_staffSummary, value))
				{
					return;
				}
				_staffSummary = value;
				OnPropertyChanged();
			}
		}

        public List<StaffExperience> Experience
		{
			get
			{
				return _staffExperiences;
			}
			set
			{
				// List<T> compares by reference, so each new list, such as every ToList copy,
				// raises a change even when its items are the same.
				if (Equals(Experience, value))
				{
					return;
				}
				_staffExperiences = value;
				OnPropertyChanged();
			}
		}

        public ICommand PhoneCommand
        {
            get
            {
                return _phoneCommand;
            }
            set
            {
                if (Equals(_phoneCommand, value))
                {
                    return;
                }
                _phoneCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand AddressCommand
        {
            get
            {
                return _addressCommand;
            }
            set
            {
                if (Equals(_addressCommand, value))
                {
                    return;
                }
                _addressCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand EmailCommand
        {
            get
            {
                return _emailCommand;
            }
            set
            {
                if (Equals(_emailCommand, value))
                {
                    return;
                }
                _emailCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand CreateTimeslipCommand
        {
            get
            {
                return _createTimeslipCommand;
            }
            // Private setter: only Show assigns this command.
            private set
            {
                if (Equals(_createTimeslipCommand, value))
                {
                    return;
                }
                _createTimeslipCommand = value;
                OnPropertyChanged();
            }
        }

        public override IDisposable Show()
        {
            var disposables = new System.Reactive.Disposables.CompositeDisposable();

            // Each Show builds fresh commands, replacing those from an earlier Show; this command
            // ignores its parameter.
            CreateTimeslipCommand = _publish.OnExecute(_ => _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
            {
                ShouldToastValidationWarning = false
            }));

            PhoneCommand = _publish.OnExecute(phoneNumber =>
            {
                // A parameter that is not a string passes a null number to the timer page.
                var phoneNum = phoneNumber as string;
                return _nav.Push<PhoneCallTimerTabbedPageModel, PhoneCallTimerTabbedPageModel.Cfg>(new PhoneCallTimerTabbedPageModel.Cfg
                {
                    PhoneNumber = phoneNum
                });
            });


            AddressCommand = _publish.OnExecute(address =>
            {
                // As with the phone command, a non-string parameter gives the map page a null
                // address.
                var addressString = address as string;
                return _nav.Push<MapPageModel, MapPageModel.Cfg>(new MapPageModel.Cfg
                {
                    Address = addressString
                });
            });

            EmailCommand = new Command(input =>
            {
                var email = input as string;

                // Taken when the command runs, so Duration below is the time until the send
                // callback is invoked; a callback 210 seconds later gives a Duration of 3 minutes
                // 30 seconds.
                var startDate = DateTime.Now;

                email.SendEmail("", () =>
                {
                    // Unlike the other commands, this push is passed to _publish by hand, from
                    // inside the send callback.
                    _publish(_nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
                    {
                        Activity = _app.Settings.EmailDefaultActivity?.StringValue,
                        Duration = DateTime.Now - startDate,
                        CanEditActivity = true,
                        CanChangeDate = true,
                        IsCreateMode = true,
                        Notes = "Email to " + email,
                        ShouldToastValidationWarning = false
                    }));
                });
            });

            // Other party queries on the shared subscription are filtered out, and this listener
            // lasts until the disposable Show returns is disposed.
            _app.Party.PartySubscription
                .Where(s => s is StaffMasterQuery)
                .UpdateUIWith(s =>
            {
                var staffQuery = s as StaffMasterQuery;
                // The details may be asked for twice (see below); only the first answer is shown.
                if (StaffDetail != null) return;
                StaffDetail = staffQuery.Staff;
                // Copies the experience into a new list for the page.
                Experience = staffQuery.Staff.StaffExperience.ToList();
            })
                .Until(OnError)
                .DisposedBy(disposables);

            // Asked for again while no details are shown, now that this page listens: an answer to
            // the request made before it was shown may have come back before the page was.
            if (StaffDetail == null) _app.Party.GetStaffById(StaffSummary.Id);

            // Disposing this stops the staff updates; the commands stay assigned.
            return disposables;
        }

        public class Cfg : PropertiesBasedCfg
        {
            /// <summary>
            /// Read by Configure for the title and by Show for the Id used to request the details.
            /// </summary>
            public StaffSummary StaffSummary { get; set; }
        }

	}
}
