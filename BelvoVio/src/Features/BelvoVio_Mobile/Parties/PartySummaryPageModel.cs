/*
 * Shows a summary of one party, which is either an organisation or an individual. Configure copies
 * the party id and summary from a config object. Show then builds the phone, address and email
 * commands and subscribes to the party record. Each update fills in map HTML and, for
 * organisations, finance and news search links. Configure must run before Show, because Show reads
 * NameId and PartySummary. SwapToTab publishes a navigation event and records an analytics event.
 */
namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	using System;
	using System.Linq;
	using System.Reactive.Disposables;
	using System.Windows.Input;

	using Xamarin.Forms;

	using BelvoVio.Controls;
	using BelvoVio.Features.Navigation;
	using BelvoVio.Features.Navigation.Pages;
	using BelvoVio.Features.Timesheet.PhoneCallTimer;
	using BelvoVio.Features.Timesheet.Timeslip;
	using BelvoVio.GraphQL.App;
	using BelvoVio.GraphQL.Client.Models.Party;
	using BelvoVio.GraphQL.Client.Query.Result;
	using MelnoMex.Common.Client.Reactions.Commanding;
	using MelnoMex.Common.Client.Reactive;

	using Rg.Plugins.Popup.Contracts;
	using Microsoft.Azure.Mobile.Analytics;

	public class PartySummaryPageModel : OutputViewModel, IViewModelWithCfg<PartyDetailsCfg>
	{
		#region Fields

		/// <summary>
		/// Zero means no party record to load: Show then skips the subscription and only sets up
		/// the commands.
		/// </summary>
		private int nameId;
		private Party party;
		private PartySummary partySummary;
		private Organisation organisation;
		private Individual individual;
		private bool isOrganisation;
		private bool isClient;
		private bool showMap;
		private string financialsURL;
		private string newsURL;
		private HtmlWebViewSource mapURL;
		private ICommand phoneCommand;
		private ICommand addressCommand;
		private ICommand emailCommand;
		#endregion

		#region Properties

		public int NameId
		{
			get { return this.nameId; }
			set
			{
				if (this.nameId == value)
				{
					return;
				}

				this.nameId = value;
				this.OnPropertyChanged("NameId");
			}
		}

		public Party Party
		{
			get
			{
				return this.party;
			}

			set
			{
				if (object.Equals(this.party, value))
				{
					return;
				}

				this.party = value;
				this.OnPropertyChanged("Party");
			}
		}

		public PartySummary PartySummary
		{
			get
			{
				return this.partySummary;
			}

			set
			{
				if (object.Equals(this.partySummary, value))
				{
					return;
				}

				this.partySummary = value;
				this.OnPropertyChanged("PartySummary");
			}
		}

		public Organisation Organisation
		{
			get
			{
				return this.organisation;
			}

			set
			{
				if (object.Equals(this.organisation, value))
				{
					return;
				}

				this.organisation = value;
				// ShowFinancials has no backing field and is computed from Organisation, so its
				// change notice is raised here, after the field has changed.
				this.OnPropertyChanged("ShowFinancials");
				this.OnPropertyChanged("Organisation");
			}
		}

		public Individual Individual
		{
			get
			{
				return this.individual;
			}

			set
			{
				if (object.Equals(this.individual, value))
				{
					return;
				}

				this.individual = value;
				this.OnPropertyChanged("Individual");
			}
		}

		public bool IsOrganisation
		{
			get { return this.isOrganisation; }
			set
			{
				if (isOrganisation == value)
				{
					return;
				}

				isOrganisation = value;
				this.OnPropertyChanged("IsOrganisation");
			}
		}

		public bool IsClient
		{
			get { return this.isClient; }
			set
			{
				if (isClient == value)
				{
					return;
				}

				isClient = value;
				this.OnPropertyChanged("IsClient");
			}
		}

		/// <summary>
		/// True only when the loaded record is an Organisation. This differs from IsOrganisation,
		/// which is taken from the summary in Configure before any record loads.
		/// </summary>
		public bool ShowFinancials
		{
			get { return Organisation != null; }
		}

		public bool ShowMap
		{
			get { return showMap; }

			set
			{
				if (showMap == value)
				{
					return;
				}

				showMap = value;
				this.OnPropertyChanged("ShowMap");
			}
		}


		public string FinancialsURL
		{
			get { return this.financialsURL; }

			set
			{
				// An ordinal comparison, so a change that only differs in case still counts as a
				// change and raises the notice.
				if (string.Equals(financialsURL, value, StringComparison.Ordinal))
				{
					return;
				}

				this.financialsURL = value;
				this.OnPropertyChanged("FinancialsURL");
			}
		}

		public string NewsURL
		{
			get { return this.newsURL; }

			set
			{
				if (String.Equals(this.newsURL, value, StringComparison.Ordinal))
				{
					return;
				}

				this.newsURL = value;
				this.OnPropertyChanged("NewsURL");
			}
		}

		public HtmlWebViewSource MapURL
		{
			get
			{
				return this.mapURL;
			}

			set
			{
				if (object.Equals(this.mapURL, value))
				{
					return;
				}

				this.mapURL = value;
				this.OnPropertyChanged("MapURL");
			}
		}

		public ICommand PhoneCommand
		{
			get
			{
				return this.phoneCommand;
			}

			set
			{
				if (object.Equals(this.phoneCommand, value))
				{
					return;
				}

				this.phoneCommand = value;
				this.OnPropertyChanged("PhoneCommand");
			}
		}

		public ICommand AddressCommand
		{
			get
			{
				return this.addressCommand;
			}

			set
			{
				if (object.Equals(this.addressCommand, value))
				{
					return;
				}

				this.addressCommand = value;
				this.OnPropertyChanged("AddressCommand");
			}
		}

		public ICommand EmailCommand
		{
			get
			{
				return this.emailCommand;
			}

			set
			{
				if (object.Equals(this.emailCommand, value))
				{
					return;
				}

				this.emailCommand = value;
				this.OnPropertyChanged("EmailCommand");
			}
		}

		#endregion

		public PartySummaryPageModel(AppController app, INavigationService<IRxnPageModel> nav)
			: base(app, nav)
		{
			
		}

		/// <summary>
		/// IsOrganisation and IsClient come from the summary, so the page can pick its layout
		/// before the full party record arrives in Show.
		/// </summary>
		public void Configure(PartyDetailsCfg cfg)
		{
			this.NameId = cfg.NameId;
			this.IsOrganisation = cfg.Summary.IsOrganisation();
			this.IsClient = cfg.Summary.IsClient();
			this.PartySummary = cfg.Summary;
		}

		public void SwapToTab()
		{
			// The navigation event is published before the analytics event, which is tagged with
			// the current user's tenant id.
			this._publish(new NavigationEvent() { ToPage = nameof(PartySummaryPageModel) });
			var name = "View Party Summary";
			var data = new System.Collections.Generic.Dictionary<string, string>();
			data.Add("Tenant", _app.User.TenantId);
			Analytics.TrackEvent(name, data);
		}


		public override IDisposable Show()
		{
			var disposables = new CompositeDisposable();

			// The command parameter is cast with as, so a parameter that is not a string reaches
			// the phone call timer as a null number.
			this.PhoneCommand = this._publish.OnExecute(phoneNumber =>
				{
					var call = phoneNumber as string;
					return this._nav.Push<PhoneCallTimerTabbedPageModel, PhoneCallTimerTabbedPageModel.Cfg>(
						new PhoneCallTimerTabbedPageModel.Cfg() { PhoneNumber = call });
				});

			this.AddressCommand = this._publish.OnExecute(address =>
				{
					var fullAddress = address as string;
					return this._nav.Push<MapPageModel, MapPageModel.Cfg>(new MapPageModel.Cfg()
						{
							Address = fullAddress
						});
				});

			// A plain Command starts the email and captures a start time. The callback then opens
			// a timeslip in create mode, using the time elapsed since the email began as its
			// duration.
			this.EmailCommand = new Command(input =>
				{
					var email = input as string;
					var startDate = DateTime.Now;
					email.SendEmail("", () =>
						{
							// TimeWorked and Duration each read DateTime.Now separately, so they
							// can differ by a few ticks. For a callback three minutes after start,
							// both are about three minutes.
							var ts = new TimeslipSummary() { ItemDate = DateTime.Today, TimeWorked = DateTime.Now - startDate };

							// The push result is passed to _publish, which makes it go through the
							// same pipeline as the other commands.
							this._publish(this._nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg()
							{
								Activity = this._app.Settings.EmailDefaultActivity?.StringValue,
								Duration = DateTime.Now - startDate,
								CanEditActivity = true,
								CanChangeDate = true,
								IsCreateMode = true,
								Notes = $"Email to {email}",
								PartySummary = this.PartySummary,
								ShouldToastValidationWarning = false,
								Timeslip = ts,
							}));
						});
				});

			if (this.NameId != 0)
			{
				this._app.Party.GetNameSubscription(this.NameId)
					.UpdateUIWith(m =>
						{
							// Null updates are ignored, so the page keeps the last record it
							// showed.
							if (m == null)
							{
								return;
							}

							this.Party = m;
							// The as casts leave exactly one of these two set for an Organisation
							// or an Individual, and both null for any other Party type.
							this.Organisation = m as Organisation;
							this.Individual = m as Individual;

							// A party with no address list hides the map.
							this.ShowMap = this.Party.Addresses != null && this.Party.Addresses.Any();
							var mapAddress = this.Party.Addresses?.FirstOrDefault()?.Display;
							// The address is escaped and then spaces are turned into plus signs.
							// For example, "1 High St" becomes "1%20High%20St" and then
							// "1+High+St". With no address the query is null.
							var mapQuery = mapAddress == null ? null : Uri.EscapeDataString(mapAddress).Replace("%20", "+");
							// A fresh source is built on every update, even when ShowMap is false.
							this.MapURL = new HtmlWebViewSource();
							this.MapURL.Html =
								"<html><body><iframe width=\"100%\" height=\"380\" frameborder=\"0\" style=\"border:0\" src=\"https://www.google.com/maps/embed/v1/place?q={0}&key=YOUR_GOOGLE_MAPS_API_KEY\" allowfullscreen></iframe></body></html>"
									.FormatWith(mapQuery);

							// This branch uses the IsOrganisation value from Configure, not the
							// type of the loaded record. Both links search for the trimmed,
							// escaped FormattedName wrapped in encoded quotes, so the name is
							// matched as an exact phrase.
							if (this.IsOrganisation)
							{
								this.FinancialsURL =
									"https://finance.google.com/finance?q=%22{0}%22"
										.FormatWith(Uri.EscapeDataString(this.PartySummary.FormattedName.Trim()));

								this.NewsURL =
									"https://news.google.com/news/search/section/q/%22{0}%22"
									.FormatWith(Uri.EscapeDataString(this.PartySummary.FormattedName.Trim()));
							}

							// Loading is cleared only after a non-null record arrives. When NameId
							// is zero, Show never touches it.
							this.IsLoading = false;

						}).Until(this.OnError).DisposedBy(disposables);
			}

			// The caller owns this container. Disposing it ends the party subscription, and errors
			// from the subscription go to OnError.
			return disposables;
		}
	}
}
