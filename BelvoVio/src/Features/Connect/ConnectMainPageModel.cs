/*
 * Drives the main page for one matter. Configure records the matter and requests its details and
 * messages. Show wires the page's commands and subscriptions and returns a disposer for those it
 * registers. Menu tiles come from the saved connect menu buttons, keyed by tab type. They are
 * filtered by the matter's security options and each button's ShouldHide flag, and kept in a fixed
 * tab order. When a MatterMasterQuery for the current matter arrives on the matter subscription,
 * it sets the VIP flag, progress bar, tiles and cached result, and clears Loading. It can also
 * publish navigation to notes or documents when a matter notification is set in settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Common;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Support;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;

namespace BelvoVio.Features.Connect
{
	/// <summary>
	/// Receives its matter through Configure(Cfg), which has to run before Show, because the
	/// subscription and commands read CurrentMatter.
	/// </summary>
	public class ConnectMainPageModel : RxnViewModel, IViewModelWithCfg<ConnectMainPageModel.Cfg>
	{
		private ICommand _openMattersCommand;
		private ICommand _favouriteCommand;
		private ICommand _settingsCommand;
		private ICommand _supportCommand;
		private bool _isVip;
		private string _dateString;
		private string _settlementDateString;
		private string _fileNumber;
		private MatterSummary _currentMatter;
		private MatterMasterQuery _queryResultValue;
		private double _activityGridWidth;
		private float _progress;
		private bool _loading;
		private bool _showProgressBar;
		private string _title;
		private ConnectMenuButton[] _menuItems;
		private Dictionary<MatterTabs, ConnectMenuButton> _possibleMenuItems;
		private int _daysToSettlement;
		private NotificationType? _notifications;

		public ICommand OpenMattersCommand
		{
			get { return _openMattersCommand; }
			set
			{
				if (Equals(_openMattersCommand, value)) return;
				_openMattersCommand = value;
				OnPropertyChanged(nameof(OpenMattersCommand));
			}
		}
		public ICommand FavouriteCommand
		{
			get { return _favouriteCommand; }
			set
			{
				if (Equals(_favouriteCommand, value)) return;
				_favouriteCommand = value;
				OnPropertyChanged(nameof(FavouriteCommand));
			}
		}
		public ICommand SettingsCommand
		{
			get { return _settingsCommand; }
			set
			{
				if (Equals(_settingsCommand, value)) return;
				_settingsCommand = value;
				OnPropertyChanged(nameof(SettingsCommand));
			}
		}
		public ICommand SupportCommand
		{
			get { return _supportCommand; }
			set
			{
				if (Equals(_supportCommand, value)) return;
				_supportCommand = value;
				OnPropertyChanged(nameof(SupportCommand));
			}
		}
		public bool IsVip
		{
			get { return _isVip; }
			set
			{
				if (_isVip == value) return;
				_isVip = value;
				OnPropertyChanged(nameof(IsVip));
			}
		}
		public string DateString
		{
			get { return _dateString; }
			set
			{
				if (string.Equals(_dateString, value)) return;
				_dateString = value;
				OnPropertyChanged(nameof(DateString));
			}
		}
		public string SettlementDateString
		{
			get { return _settlementDateString; }
			set
			{
				if (string.Equals(_settlementDateString, value)) return;
				_settlementDateString = value;
				OnPropertyChanged(nameof(SettlementDateString));
			}
		}
		public string FileNumber
		{
			get { return _fileNumber; }
			set
			{
				if (string.Equals(_fileNumber, value)) return;
				_fileNumber = value;
				OnPropertyChanged(nameof(FileNumber));
			}
		}
		public MatterSummary CurrentMatter
		{
			get { return _currentMatter; }
			set
			{
				if (Equals(_currentMatter, value)) return;
				_currentMatter = value;
				OnPropertyChanged(nameof(CurrentMatter));
			}
		}
		/// <summary>
		/// Holds the last MatterMasterQuery that matched the current matter, so that a later Show
		/// can rebuild MenuItems at once instead of waiting for a new result.
		/// </summary>
		private MatterMasterQuery _queryResult
		{
			get { return _queryResultValue; }
			set
			{
				if (Equals(_queryResultValue, value)) return;
				_queryResultValue = value;
				OnPropertyChanged(nameof(_queryResult));
			}
		}
		public double ActivityGridWidth
		{
			get { return _activityGridWidth; }
			set
			{
				if (_activityGridWidth == value) return;
				_activityGridWidth = value;
				OnPropertyChanged(nameof(ActivityGridWidth));
			}
		}
		public float Progress
		{
			get { return _progress; }
			set
			{
				if (_progress == value) return;
				_progress = value;
				OnPropertyChanged(nameof(Progress));
			}
		}
		public bool Loading
		{
			get { return _loading; }
			set
			{
				if (_loading == value) return;
				_loading = value;
				OnPropertyChanged(nameof(Loading));
			}
		}
		public bool ShowProgressBar
		{
			get { return _showProgressBar; }
			set
			{
				if (_showProgressBar == value) return;
				_showProgressBar = value;
				// ShowSettlementDateRemaining is derived from this flag, so bindings to it are
				// told to re-read as well.
				OnPropertyChanged(nameof(ShowSettlementDateRemaining));
				OnPropertyChanged(nameof(ShowProgressBar));
			}
		}
		public string Title
		{
			get { return _title; }
			set
			{
				if (string.Equals(_title, value)) return;
				_title = value;
				OnPropertyChanged(nameof(Title));
			}
		}
		public ConnectMenuButton[] MenuItems
		{
			get { return _menuItems; }
			set
			{
				if (Equals(MenuItems, value)) return;
				_menuItems = value;
				OnPropertyChanged(nameof(MenuItems));
			}
		}
		public Dictionary<MatterTabs, ConnectMenuButton> PossibleMenuItems
		{
			get { return _possibleMenuItems; }
			set
			{
				if (Equals( PossibleMenuItems, value)) return;
				_possibleMenuItems = value;
				OnPropertyChanged(nameof(PossibleMenuItems));
			}
		}
		public int DaysToSettlement
		{
			get { return _daysToSettlement; }
			set
			{
				if (_daysToSettlement == value) return;
				_daysToSettlement = value;
				// Raised here for the same reason as in ShowProgressBar: the derived property
				// reads DaysToSettlement.
				OnPropertyChanged(nameof(ShowSettlementDateRemaining));
				OnPropertyChanged(nameof(DaysToSettlement));
			}
		}
		/// <summary>
		/// True only when the bar is shown and the day count is not negative; with ShowProgressBar
		/// true, 0 days gives true and -1 gives false.
		/// </summary>
		public bool ShowSettlementDateRemaining { get { return ShowProgressBar && DaysToSettlement >= 0; } }
		public NotificationType? Notifications
		{
			get { return _notifications; }
			set
			{
				if (Equals(Notifications, value)) return;
				_notifications = value;
				OnPropertyChanged(nameof(Notifications));
			}
		}

		public ConnectMainPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
		{
			// Loading stays true until the first matching query result with matter options arrives
			// in Show's subscription.
			Loading = true;
			Progress = 0.5f;
			// Needs Application.Current.MainPage to be set when the model is built, since its
			// width is read here.
			ActivityGridWidth = Application.Current.MainPage.Width;
			
			PossibleMenuItems = new Dictionary<MatterTabs, ConnectMenuButton>();

			app.Settings.ConnectMenuButtons.ForEach(s => PossibleMenuItems.AddReplace(s.Type, s));
		}

		public void Configure(Cfg cfg)
		{
			// The requests go out before CurrentMatter is assigned; results are not returned here
			// but are picked up by Show from the matter subscription and filtered by
			// CurrentMatter.Id. cfg.Matter must not be null.
			DownloadMatter(cfg.Matter.Id);
			CurrentMatter = cfg.Matter;
			PageTitle = cfg.Matter.FileNumber;
			Title = cfg.Matter.Title;
			// Automatic navigation in Show is driven by the MatterNotification in settings, not by
			// this value.
			Notifications = cfg.Notification;
		}

		private void DownloadMatter(int matterId)
		{
			// Both calls start fetches for the given id; nothing is awaited or returned.
			_app.Matter.GetConnectMatterDetails(matterId);
			_app.Matter.GetMatterMessages(matterId);
		}

		public override IDisposable Show()
		{
			// Collects the disposables registered below; the caller ends this page's subscriptions
			// by disposing the returned value.
			var disposer = new CompositeDisposable();

			SupportCommand = _publish.OnExecute(_ => _nav.Push<SupportEmailPageModel>()).DisposedBy(disposer);

			// Maps the tapped button's Type to a navigation action, with a config built from
			// CurrentMatter. Parties and Contact_Us both open the parties page, showing Other and
			// Staff parties respectively. Useful_Info and Useful_Links open general pages without
			// a config. Any other type yields null.
			OpenMattersCommand = _publish.OnExecute<ConnectMenuButton, NavigationAction>(selected =>
			{
				var cfg = new MatterDetailsCfg
				{
					FileNumber = CurrentMatter.FileNumber,
					MatterSummary = CurrentMatter
				};

				switch (selected.Type)
				{
				case MatterTabs.Summary:
					return _nav.Push<MatterFinancialsPageModel, MatterDetailsCfg>(cfg);
				case MatterTabs.Parties:
					cfg.PartyDisplay = PartyTypes.Other;
					return _nav.Push<MatterPartiesPageModel, MatterDetailsCfg>(cfg);
				case MatterTabs.Notes:
					return _nav.Push<MatterNotesPageModel, MatterDetailsCfg>(cfg);
				case MatterTabs.Documents:
					return _nav.Push<MatterDocumentsPageModel, MatterDetailsCfg>(cfg);
				case MatterTabs.Timeline:
					return _nav.Push<MatterTimelinePageModel, MatterDetailsCfg>(cfg);
				case MatterTabs.Data:
					return _nav.Push<MatterDataPageModel, MatterDetailsCfg>(cfg);
				case MatterTabs.Contact_Us:
					cfg.PartyDisplay = PartyTypes.Staff;
					return _nav.Push<MatterPartiesPageModel, MatterDetailsCfg>(cfg);
				case MatterTabs.Useful_Info:
					return _nav.Push<GeneralMaterialPageModel>();
				case MatterTabs.Useful_Links:
					return _nav.Push<GeneralMaterialLinkPageModel>();
				}


				return null;
			});

			// Publishes the opposite of the current VIP state, so IsVip false sends an action with
			// true; the reaction registered further down applies it.
			FavouriteCommand = _publish.OnExecute(a => new ConnectMatterDetailsTabbedPageModel.FavouriteMatterAction(!IsVip)).DisposedBy(disposer);

			// Sets both which tabs can appear and their order; a saved button whose type is not
			// listed here never becomes a tile.
			var tabsToShow = new[]
			{
					MatterTabs.Summary,
					MatterTabs.Documents, MatterTabs.Notes, MatterTabs.Parties,
					MatterTabs.Timeline, MatterTabs.Data, MatterTabs.Contact_Us, MatterTabs.Useful_Links, MatterTabs.Useful_Info
				};

			// A layout saved while this page was covered (Personalise Home Page) shows on return:
			// the loaded matter's tiles are chosen again from the saved buttons.
			PossibleMenuItems.Clear();
			_app.Settings.ConnectMenuButtons.ForEach(s => PossibleMenuItems.AddReplace(s.Type, s));
			// On the first Show no result is cached yet, so MenuItems stays as it is until the
			// subscription delivers a result.
			if (_queryResult?.Options?.MatterOptions != null)
			{
				MenuItems = tabsToShow
					.Where(tab => ShowBySecurity(tab, _queryResult.Options.MatterOptions) && PossibleMenuItems.ContainsKey(tab) && PossibleMenuItems[tab].ShouldHide == false)
					.Select(tab => PossibleMenuItems[tab])
					.ToArray();
			}

			// Other result types are skipped, and results for a different matter id are ignored;
			// CurrentMatter must already be set, or the id comparison throws.
			_app.Matter.MatterSubscription.Where(s => s is MatterMasterQuery).Subscribe(s =>
			{
				var matter = s as MatterMasterQuery;

				if(matter.Matter?.Id != CurrentMatter.Id) return;

				var items = new List<ConnectMenuButton>();
				// A result without matter options changes nothing, so Loading remains true.
				if (matter.Options?.MatterOptions != null)
				{
					IsVip = matter.Matter.IsVip;

					// The bar turns on when the matter category string is "1" or a settlement date
					// exists; nothing here turns it off again.
					if(CurrentMatter.MatterTypeCategory == "1" || matter.Matter.SettlementDate != null)
						ShowProgressBar = true;
					
					// Same rule as the cached rebuild above. For example, Documents is dropped
					// when CanShowDocuments is false, while Useful_Links has no security rule and
					// appears whenever its button exists and is not hidden.
					foreach (var tab in tabsToShow)
					{
						if (ShowBySecurity(tab, matter.Options.MatterOptions))
						{
							var menuOption = PossibleMenuItems.ContainsKey(tab) ? PossibleMenuItems[tab] : null;

							if (menuOption != null && menuOption.ShouldHide == false)
							{
								items.Add(PossibleMenuItems[tab]);
							}
						}
					}

					MenuItems = items.ToArray();

					// Cached so the next Show can rebuild the tiles immediately.
					_queryResult = matter;

					Loading = false;
					
					// Checked on every matching result, so each one publishes the navigation again
					// while the setting is present; types other than Message and Document publish
					// nothing.
					if (_app.Settings.MatterNotification != null)
					{
						var cfg = new MatterDetailsCfg()
						{
							FileNumber = CurrentMatter.FileNumber,
							MatterSummary = CurrentMatter
						};

						switch (_app.Settings.MatterNotification.Type)
						{
						case NotificationType.Message:
							_publish(_nav.Push<MatterNotesPageModel, MatterDetailsCfg>(cfg));
							break;
						case NotificationType.Document:
							_publish(_nav.Push<MatterDocumentsPageModel, MatterDetailsCfg>(cfg));
							break;
						}
					}
					
				}
			}).DisposedBy(disposer);

			// Applies a favourite action by updating IsVip first and then sending the new value
			// for the current matter to the matter service.
			this.OnReactionTo<ConnectMatterDetailsTabbedPageModel.FavouriteMatterAction>()
				.UpdateUIWith(s =>
				{
					IsVip = s.IsFavourite;
					_app.Matter.FavouriteMatter(CurrentMatter.Id, IsVip);
				})
				.Until(OnError)
				.DisposedBy(disposer);

			// Opens settings with a time-selection config in Duration mode.
			SettingsCommand = _publish.OnExecute(_ => _nav.Push<SettingsPageModel, SettingsPageModel.Cfg>(new SettingsPageModel.Cfg
			{
				SettingsCfg = new object[] { new SelectTimePageModel.Cfg { SelectionMode = TimeMode.Duration } }
			}));

			return disposer;
		}

		/// <summary>
		/// Maps a tab to the matter option that allows it. Parties, Useful_Info and Useful_Links
		/// have no case and are always allowed.
		/// </summary>
		private bool ShowBySecurity(MatterTabs tab, MatterOptions options)
		{
			switch (tab)
			{
			case MatterTabs.Documents:
				return options.CanShowDocuments;
			case MatterTabs.Notes:
				return options.CanShowMessages;
			case MatterTabs.Timeline:
				return options.CanShowTimeline;
			case MatterTabs.Summary:
				return options.CanShowFinancials;
			case MatterTabs.Data:
				return options.CanShowGeneral;
			case MatterTabs.Contact_Us:
				return options.CanShowStaff;
			}

			return true;
		}

		/// <summary>
		/// Matter is dereferenced in Configure, so it must be set; Notification may be null.
		/// </summary>
		public class Cfg : PropertiesBasedCfg
		{
			public MatterSummary Matter { get; set; }
			public NotificationType? Notification { get; set; }
		}
	}

}
