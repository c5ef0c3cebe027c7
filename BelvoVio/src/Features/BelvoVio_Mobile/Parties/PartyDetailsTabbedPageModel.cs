/*
 * View model for a party's tabbed details page, which builds its tabs from the party's entity
 * type, the security options and the party data that comes back. Configure must run before Show,
 * because it stores the title, the summary and the party id, and it seeds the tab map with the
 * Summary tab. Show subscribes to party results and keeps only the master query for this party id
 * that carries matter options. From that result it adds the permitted tabs, turns them into Pages
 * and sorts them. Show also reacts to matters picked in the Matters tab and to favourite toggles.
 * The three subscriptions live in one disposable that Show returns.
 */
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using Rg.Plugins.Popup.Extensions;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features;
using BelvoVio.Features.Matters;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile.EventSync;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.BelvoVio_Mobile.Parties;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Common.Client.Reactions.Interfaces;
using static MelnoMex.Common.Client.Reactive.RxnExtensions;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
    /// <summary>
    /// Tabbed page that displays Party details.
    /// </summary>
    public class PartyDetailsTabbedPageModel : RxnViewModel, IViewModelWithCfg<PartyDetailsTabbedPageModel.Cfg>
    {
        // fields
        private readonly IResolvePages _resolver;
        /// <summary>
        /// The built tab Pages; these stay null until the first matching master query arrives, and
        /// Show uses that null to decide whether to request the party again.
        /// </summary>
        private Page[] _tabs;
        /// <summary>
        /// The party id, copied from the configured summary; it filters subscription results and is
        /// passed to the favourite and fetch calls.
        /// </summary>
        private int _nameId;
        private PartySummary _summary;
        private ICommand _createTimeslip;
        private ICommand _favouriteCommand;
        private bool _isVIP;
        /// <summary>
        /// Maps each tab to the page model type that renders it; Configure seeds it with Summary
        /// and Show adds to it through AddReplace.
        /// </summary>
        private Dictionary<PartyTabs, Type> _tabTypes;

        // properties
        /// <summary>
        /// An array of the tab's Pages currently visible to the user.
        /// </summary>
        public Page[] Tabs
        {
            get => _tabs;
            private set
            {
                if (Equals(Tabs, value))
                    return;

                _tabs = value;
                OnPropertyChanged(nameof(Tabs));
            }
        }

        private PartySummary _Summary
        {
            get => _summary;
            set
            {
                if (Equals(_summary, value))
                    return;

                _summary = value;
                OnPropertyChanged(nameof(_summary));
            }
        }

        /// <summary>
        /// Opens a new timeslip for this party.
        /// </summary>
        public ICommand CreateTimeslipCommand
        {
            get => _createTimeslip;
            private set
            {
                if (Equals(_createTimeslip, value))
                    return;

                _createTimeslip = value;
                OnPropertyChanged(nameof(CreateTimeslipCommand));
            }
        }

        /// <summary>
        /// Toggles whether this party is a favourite.
        /// </summary>
        public ICommand FavouriteCommand
        {
            get => _favouriteCommand;
            private set
            {
                if (Equals(_favouriteCommand, value))
                    return;

                _favouriteCommand = value;
                OnPropertyChanged(nameof(FavouriteCommand));
            }
        }

        public bool IsVIP
        {
            get => _isVIP;
            private set
            {
                if (_isVIP == value)
                    return;

                _isVIP = value;
                // VIPIcon is derived from IsVIP, so bindings to the icon are notified too.
                OnPropertyChanged(nameof(VIPIcon));
                OnPropertyChanged(nameof(IsVIP));
            }
        }

        private Dictionary<PartyTabs, Type> _Tabs
        {
            get => _tabTypes;
            set
            {
                if (Equals(_tabTypes, value))
                    return;

                _tabTypes = value;
                OnPropertyChanged(nameof(_tabs));
            }
        }

        /// <summary>
        /// The star image changes between the filled and unfilled file names as IsVIP changes.
        /// </summary>
        public string VIPIcon => IsVIP ? "nav_sha_star_fill.png" : "nav_sha_star.png";

        // constructor
        public PartyDetailsTabbedPageModel(AppController app, INavigationService<IRxnPageModel> nav, IResolvePages resolver)
            : base(app, nav)
        {
            _resolver = resolver;
        }

        /// <summary>
        /// cfg.Summary must be non-null, because its Id is read unconditionally.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            // Summary is the only tab that bypasses both the entity-type list and ShowBySecurity.
            _Tabs = new Dictionary<PartyTabs, Type>
            {
                {PartyTabs.Summary, ResolvePageModel(PartyTabs.Summary)},
            };

            PageTitle = cfg.Title;
            _Summary = cfg.Summary;

            _nameId = cfg.Summary.Id;
        }

        /// <summary>
        /// Returns the optional tabs for an entity type. For example, IndividualClient gives Notes,
        /// Stats and Matters, and any type not listed gets only Notes. As a side effect it also
        /// assigns both commands, so they stay null until the first matching master query reaches
        /// Show.
        /// </summary>
        private IList<PartyTabs> GetPartyTabsForEntityName(EntityName entityName)
        {
            var _tabs = new List<PartyTabs>();
            switch (entityName)
            {
                case EntityName.OrganisationClient:
                    _tabs.Add(PartyTabs.Contacts);
                    _tabs.Add(PartyTabs.Notes);
                    _tabs.Add(PartyTabs.Stats);
                    _tabs.Add(PartyTabs.Matters);
                    break;
                case EntityName.IndividualClient:
                    _tabs.Add(PartyTabs.Notes);
                    _tabs.Add(PartyTabs.Stats);
                    _tabs.Add(PartyTabs.Matters);
                    break;
                case EntityName.OrganisationContact:
                    _tabs.Add(PartyTabs.Contacts);
                    _tabs.Add(PartyTabs.Notes);
                    break;
                default:
                    _tabs.Add(PartyTabs.Notes);
                    break;
            }

            // Pushes a timeslip prefilled with this party's summary, with validation warning
            // toasts turned off.
            CreateTimeslipCommand = _publish.OnExecute<NavigationAction>(_ =>
                                                                     _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(
                                                                         new TimeslipPageModel.Cfg
                                                                         {
                                                                             ShouldToastValidationWarning = false,
                                                                             PartySummary = _summary,
                                                                         }, false)
                                                                    );

            // Publishes the opposite of the current IsVIP as the target state; the
            // FavouritePartyAction reaction in Show applies it.
            FavouriteCommand = _publish.OnExecute<FavouritePartyAction>(
                _ => new FavouritePartyAction(!IsVIP)
                );

            return _tabs;
        }

        public override IDisposable Show()
        {
            var disposables = new CompositeDisposable();
            _app.Party.PartySubscription
                .Where(s => s is PartyMasterQuery)
                .UpdateUIWith(s =>
                {
                    var masterQuery = s as PartyMasterQuery;
                    // Drops results for other parties; a null PartyDetails is dropped too, because
                    // a null id never equals _nameId.
                    if (masterQuery.PartyDetails?.Id != _nameId)
                        return;

                    // A result without matter options is ignored entirely, so the tabs and IsVIP
                    // stay as they were.
                    if (masterQuery.Options?.MatterOptions != null)
                    {
                        IsVIP = masterQuery.PartyDetails.IsVip;
                        // The tab set comes from the configured summary's NameType, not from the
                        // query's party details.
                        GetPartyTabsForEntityName(_summary.NameType)
                            .ForEach(t =>
                            {
                                // A tab is skipped when its security flag is false. For example,
                                // Stats is not added when CanShowFinancials is false. A tab added
                                // by an earlier result stays in the map.
                                if(ShowBySecurity(t,masterQuery.Options.MatterOptions))
                                    _Tabs.AddReplace(t, ResolvePageModel(t));
                            });

                        // Contacts is held back here; the check below adds it only for
                        // organisations that have related individuals.
                        Tabs = _Tabs
                            .Where(t => t.Key != PartyTabs.Contacts)
                            .Select(t => GetPartyPageFor(t.Value, t.Key.ToString())).ToArray();

                        // add the contacts tab if this is an organisation
                        if((masterQuery.PartyDetails as Organisation) is Organisation organisation && organisation.RelatedIndividuals.Any())
                            Tabs = Tabs.Concat(
                                _Tabs
                                    .Where(t => t.Key == PartyTabs.Contacts)
                                    .Select(t => GetPartyPageFor(t.Value, t.Key.ToString()))).ToArray();

                        IsLoading = false;

                        // order tabs based on PartyTabs enum value.
                        Tabs = Tabs.OrderBy(t => Enum.Parse(typeof(PartyTabs), t.Title,true)).ToArray();
                    }
                })
                .Until(OnError)
                .DisposedBy(disposables);

            // Only selections made by the Matters tab this page created count, because that tab's
            // cfg sets AskedBy to me.
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Where(matterSelected => matterSelected.IsFor(me))
                .Select(selected => selected.Matter)
                .Do(m => {
                        // Starts fetching the matter's details and messages before the matter page
                        // is pushed.
                        DownloadMatter(m.Id);
                        _publish.Invoke(new ViewMatterEvent(m.FileNumber));
                        _publish.Invoke(_nav.Push<MatterDetailsTabbedPageModel, MatterDetailsTabbedPageModel.Cfg>(
                                            new MatterDetailsTabbedPageModel.Cfg
                                            {
                                                Matter = m
                                            }, false));
                    })
                .Until(OnError)
                .DisposedBy(disposables);

            // Sets the local flag first, then sends the new value to the party controller for this
            // id.
            this.OnReactionTo<FavouritePartyAction>()
                .UpdateUIWith(s =>
                {
                    IsVIP = s.IsFavourite;
                    _app.Party.FavouriteParty(_nameId, IsVIP);
                })
                .Until(OnError)
                .DisposedBy(disposables);

            // Asked for again while no tabs are built, now that they are listened for: an answer
            // to the request made before this page was shown may have come back before the page was.
            if (Tabs == null) _app.Party.GetPartyById(_nameId);
            // The caller must dispose the result to end all three subscriptions.
            return disposables;
        }

        /// <summary>
        /// Only Documents, Notes and Stats are gated, by documents, messages and financials
        /// respectively; every other tab is always allowed.
        /// </summary>
        private bool ShowBySecurity(PartyTabs tab, MatterOptions options)
        {
            switch (tab)
            {
                case PartyTabs.Documents:
                    return options.CanShowDocuments;
                case PartyTabs.Notes:
                    return options.CanShowMessages;
                case PartyTabs.Stats:
                    return options.CanShowFinancials;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Maps a tab title to its icon name; an unknown title gives null.
        /// </summary>
        private string GetIconForTitle(String title)
        {
            switch (title)
            {
                case "Summary":
                    return "doc_resume";
                case "Contacts":
                    return "ema_contacts";
                case "Notes":
                    return "doc_notepad";
                case "Documents":
                    return "doc_copy";
                case "Stats":
                    return "pre_col_graph";
                case "Matters":
                    return "sec_scales_justice";
            }

            return null;
        }

        /// <summary>
        /// Gives null for a tab with no case here, such as a PartyTabs value added later.
        /// </summary>
        private Type ResolvePageModel(PartyTabs matterTabs)
        {
            switch (matterTabs)
            {
                case PartyTabs.Summary:
                    return typeof(PartySummaryPageModel);
                case PartyTabs.Stats:
                    return typeof(PartyStatsPageModel);
                case PartyTabs.Contacts:
                    return typeof(PartyContactsPageModel);
                case PartyTabs.Matters:
                    return typeof(MattersListPageModel);
                case PartyTabs.Notes:
                    return typeof(PartyNotesPageModel);
                case PartyTabs.Documents:
                    return typeof(PartyDocumentsPageModel);
            }
            return null;
        }

        /// <summary>
        /// The Matters list gets its own cfg, with AskedBy set to me so its selections route back
        /// to Show. Every other tab gets a PartyDetailsCfg with the summary and the id.
        /// </summary>
        private Page GetPartyPageFor(Type model, String title)
        {
            Page page;
            if (model != typeof(MattersListPageModel))
                page = _resolver.ResolvePageWithModel(model, new PartyDetailsCfg { Summary = _summary, NameId = _nameId });
            else
                page = _resolver.ResolvePageWithModel(model, new MattersListPageModel.Cfg(){Party = _summary, AskedBy = me});

            // The title must stay equal to the PartyTabs name, because Show parses it back to sort
            // the tabs.
            page.Title = title;
            // A string is cast explicitly to FileImageSource; a null icon name from an unknown
            // title is passed through the same cast.
            page.Icon = (FileImageSource) GetIconForTitle(title);
            return page;
        }

        /// <summary>
        /// Issues both requests without waiting for them; their results arrive through the matter
        /// controller.
        /// </summary>
        private void DownloadMatter(int matterId)
        {
            _app.Matter.GetMatterDetails(matterId);
            _app.Matter.GetMatterMessages(matterId);
        }

        /// <summary>
        /// Supplied when the page is pushed; Summary provides the id, the entity type and the data
        /// passed to each tab.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public PartySummary Summary { get; set; }
            public string Title { get; set; }
        }

        /// <summary>
        /// Carries the target favourite state rather than a toggle, so handling it twice leaves the
        /// same result.
        /// </summary>
        public class FavouritePartyAction : IUserAction
        {
            public bool IsFavourite;
            public FavouritePartyAction(bool favourite)
            {
                IsFavourite = favourite;
            }
        }
    }
}
