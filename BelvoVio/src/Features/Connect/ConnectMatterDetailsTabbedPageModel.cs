/*
 * Builds the tabbed detail screen for a single matter by turning the matter options' permission
 * flags into an ordered set of tab pages. Configure stores the matter, an optional already-fetched
 * query result and the tab to open first; Show, which must run afterwards, builds the tabs from
 * that stored result. Show also rebuilds them whenever a matching MatterMasterQuery arrives on the
 * app's matter stream. Favouriting is a round trip: the command builds a FavouriteMatterAction
 * with the opposite flag, and a reaction to that action updates IsVIP and passes the new state to
 * the app's matter service.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;

using MelnoMex.Common.Client.Reactive;

namespace BelvoVio.Features.Connect
{    
    /// <summary>
    /// View model bound to the tabbed matter page; it holds the chosen tab types, the built pages
    /// and the VIP state shared by both tab-building paths in Show.
    /// </summary>
    public class ConnectMatterDetailsTabbedPageModel : RxnViewModel, IViewModelWithCfg<ConnectMatterDetailsTabbedPageModel.Cfg>
    {
        /// <summary>
        /// Creates each tab's Page from its page model type, in GetMatterPageFor.
        /// </summary>
        private readonly IResolvePages _resolver;

        private ICommand _createNoteCommand;
        public ICommand CreateNoteCommand
        {
            get => _createNoteCommand;
            private set
            {
                if (Equals(_createNoteCommand, value)) return;
                _createNoteCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _favouriteCommand;
        /// <summary>
        /// Rebuilt on every Show call and disposed with the disposable Show returns.
        /// </summary>
        public ICommand FavouriteCommand
        {
            get => _favouriteCommand;
            private set
            {
                if (Equals(_favouriteCommand, value)) return;
                _favouriteCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _matterCommand;
        public ICommand MatterCommand
        {
            get => _matterCommand;
            private set
            {
                if (Equals(_matterCommand, value)) return;
                _matterCommand = value;
                OnPropertyChanged();
            }
        }

        private bool _hasFavouriteCommand;
        public bool HasFavouriteCommand
        {
            get => _hasFavouriteCommand;
            set
            {
                if (_hasFavouriteCommand == value) return;
                _hasFavouriteCommand = value;
                OnPropertyChanged();
            }
        }

        private Page[] _tabPages;
        public Page[] Tabs
        {
            get => _tabPages;
            private set
            {
                // Arrays compare by reference here, so every newly built array raises a change
                // even when it holds the same tabs.
                if (Equals(Tabs, value)) return;
                _tabPages = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to the built page whose title parses to the configured start tab; if that tab is not
        /// allowed, it keeps its previous value.
        /// </summary>
        private Page _firstPage;
        public Page FirstPage
        {
            get => _firstPage;
            set
            {
                if (Equals(_firstPage, value)) return;
                _firstPage = value;
                OnPropertyChanged();
            }
        }


        private bool _isVip;
        public bool IsVIP
        {
            get => _isVip;
            private set
            {
                if (_isVip == value) return;
                _isVip = value;
                // VIPIcon is computed from IsVIP, so its change is raised here for the star image
                // binding to refresh.
                OnPropertyChanged(nameof(VIPIcon));
                OnPropertyChanged();
            }
        }

        public string VIPIcon => IsVIP ? "nav_sha_star_fill.png" : "nav_sha_star.png";

        public ConnectMatterDetailsTabbedPageModel(
            AppController app,
            INavigationService<IRxnPageModel> nav,
            IResolvePages resolver) : base(app, nav)
        {
            _resolver = resolver;
        }

        /// <summary>
        /// Passed to Configure; Options may be null when no result was fetched before navigation,
        /// and Show then waits for the subscription.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public MatterSummary Matter { get; set; }
            public MatterMasterQuery Options { get; set; }
            public MatterTabs CurrentTab { get; set; }
        }

        /// <summary>
        /// Must run before Show, because Show reads _tabs, _matter, _queryResult and _startTab, and
        /// _tabs is created only here.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            // A fresh map per configuration, so tabs from a previously shown matter do not carry
            // over.
            _tabs = new System.Collections.Generic.Dictionary<MatterTabs, Type>();
            MatterId = cfg.Matter.Id;
            PageTitle = cfg.Matter.FileNumber;
            _matter = cfg.Matter;
            _queryResult = cfg.Options;
            _startTab = cfg.CurrentTab;
        }

        /// <summary>
        /// Maps each allowed tab to the page model type that backs it; keys are unique, so each tab
        /// appears once.
        /// </summary>
        private System.Collections.Generic.Dictionary<MatterTabs, Type> _tabTypes;
        private System.Collections.Generic.Dictionary<MatterTabs, Type> _tabs
        {
            get => _tabTypes;
            set
            {
                if (Equals(_tabs, value)) return;
                _tabTypes = value;
                OnPropertyChanged();
            }
        }

        private MatterTabs _initialTab;
        private MatterTabs _startTab
        {
            get => _initialTab;
            set
            {
                if (_initialTab == value) return;
                _initialTab = value;
                OnPropertyChanged();
            }
        }

        private string _filenumber;
        public string Filenumber
        {
            get => _filenumber;
            set
            {
                if (string.Equals(_filenumber, value, StringComparison.Ordinal)) return;
                _filenumber = value;
                OnPropertyChanged();
            }
        }

        private int _matterId;
        public int MatterId
        {
            get => _matterId;
            set
            {
                if (_matterId == value) return;
                _matterId = value;
                OnPropertyChanged();
            }
        }

        private MatterSummary _matter;
        private MatterMasterQuery _queryResult;

        /// <summary>
        /// Returns one CompositeDisposable that owns both commands, the matter subscription and the
        /// favourite reaction; disposing it stops them all.
        /// </summary>
        public override IDisposable Show()
        {
            var disposeThese = new CompositeDisposable();

            #region create note command

            // Opens the file note page for the same matter summary this screen was configured
            // with.
            CreateNoteCommand = _publish
                .OnExecute(a => _nav.Push<CreateFileNotePageModel, CreateFileNotePageModel.Cfg>(new CreateFileNotePageModel.Cfg { Summary = _matter }))
                .DisposedBy(disposeThese);

            #endregion

            #region toggle vip command

            // Uses IsVIP as it is at execution time, so each press flips the state; the
            // FavouriteMatterAction reaction below applies the change.
            FavouriteCommand = _publish
                .OnExecute(
                    a => new FavouriteMatterAction(!IsVIP))
                .DisposedBy(disposeThese);

            #endregion

            // Candidate tabs; ShowBySecurity decides which of them are actually added.
            var tabsToShow = new[]
            {
                BelvoVio_Mobile.MatterTabs.Summary,
                BelvoVio_Mobile.MatterTabs.Parties,
                BelvoVio_Mobile.MatterTabs.Notes,
                BelvoVio_Mobile.MatterTabs.Documents,
                BelvoVio_Mobile.MatterTabs.Timeline,
                BelvoVio_Mobile.MatterTabs.Data
            };

            //check the query result
            if (_queryResult?.Options?.MatterOptions != null)
            {
                // Seeds the tabs from the result supplied in Cfg so the page can show content
                // before any subscription result arrives.
                tabsToShow.ForEach(t =>
                {
                    if (ShowBySecurity(t, _queryResult.Options.MatterOptions))
                    {
                        // The indexer adds or replaces, so running this again for a later result
                        // never throws on a tab already present; entries are not removed.
                        _tabs[t] = ResolvePageModel(t);
                    };
                });

                // Titles come from the enum names, which GetIconForTitle and the Enum.Parse calls
                // below rely on matching exactly.
                Tabs = _tabs.Select(t => GetMatterPageFor(t.Value, t.Key.ToString())).ToArray();

                Tabs.ForEach(t =>
                {
                    // Example: with CurrentTab Documents and tabs Notes and Documents, only the
                    // page titled "Documents" parses to the start tab and becomes FirstPage.
                    if ((MatterTabs)Enum.Parse(typeof(MatterTabs), t.Title, true) == _startTab)
                    {
                        FirstPage = t;
                    }
                });

                //if we have the result we apply the changes right away
                if (_queryResult.Matter != null)
                {
                    var matter = _queryResult.Matter;
                    IsVIP = matter.IsVip;
                }

                // Raised whenever the seeded options exist, even if their Matter is null.
                _publish.Invoke(new ToggleOffLoading());
            }

            //matter results are published to this event, filter the right one based on the matter
            _app.Matter.MatterSubscription
                .Where(s => s is MatterMasterQuery)
                .Subscribe(s =>
                {
                    var result = s as MatterMasterQuery;
                    // A null Matter gives a null Id, which never equals the int MatterId, so
                    // results without a matter are skipped along with other matters' results.
                    if (result.Matter?.Id != MatterId) return;

                    //setup tabs
                    if (result.Options?.MatterOptions != null)
                    {
                        // Same permission check as the seed path, now against the newer options,
                        // so newly allowed tabs are added.
                        tabsToShow.ForEach(t =>
                        {
                            if (ShowBySecurity(t, result.Options.MatterOptions))
                            {
                                _tabs[t] = ResolvePageModel(t);
                            };
                        });

                        // Every refresh resolves new Page instances for all tabs in the map.
                        Tabs = _tabs.Select(t => GetMatterPageFor(t.Value, t.Key.ToString())).ToArray();

                        if (result.Matter == null) return;
                        var matter = result.Matter;
                        IsVIP = matter.IsVip;
                        // Cleared only when the result carries a matching matter, which the Id
                        // check above already requires.
                        IsLoading = false;

                        // Boxed enums compare by their underlying values, so the tabs follow
                        // MatterTabs order whatever order the map yields them in.
                        Tabs = Tabs.OrderBy(t => Enum.Parse(typeof(MatterTabs), t.Title, true)).ToArray();
                        Tabs.ForEach(t =>
                        {
                            if ((MatterTabs)Enum.Parse(typeof(MatterTabs), t.Title, true) == _startTab)
                            {
                                FirstPage = t;
                            }
                        });
                    }

                    // Reached for every result for this matter, including those without
                    // MatterOptions, so loading is always turned off.
                    _publish.Invoke(new ToggleOffLoading());
                })
                .DisposedBy(disposeThese);

            // Handles FavouriteMatterAction, which FavouriteCommand builds, so the icon updates
            // before the service call is made.
            this.OnReactionTo<FavouriteMatterAction>()
                .UpdateUIWith(s =>
                    {
                        IsVIP = s.IsFavourite;
                        // Sends the new state using the IsVIP value just set from the action.
                        _app.Matter.FavouriteMatter(MatterId, IsVIP);
                    })
                .Until(OnError)
                .DisposedBy(disposeThese);

            return disposeThese;
        }

        /// <summary>
        /// Maps each tab to one permission flag; for example Summary depends on CanShowFinancials
        /// and Notes on CanShowMessages.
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

                // Any tab without a case, Parties among them, returns false and is not added.
                default:
                    return false;
            }
        }

        //this will be called again when we apply the changes
        private Page GetMatterPageFor(Type model, string title)
        {
            var icon = GetIconForTitle(title);
            // Every tab page receives the same file number and matter summary, whatever its model
            // type.
            var page = _resolver.ResolvePageWithModel(model, new MatterDetailsCfg()
            {
                FileNumber = _matter.FileNumber,
                MatterSummary = _matter
            });

            // A null icon from an unmatched title is assigned as it is.
            page.Icon = icon;
            page.Title = title;

            return page;
        }

        /// <summary>
        /// Looks up the tab icon by exact, case-sensitive title; "Notes" gives "doc_notepad", while
        /// "notes" gives null.
        /// </summary>
        private string GetIconForTitle(string title)
        {
            switch (title)
            {
                case "Summary":
                    return "doc_resume";

                case "Parties":
                    return "use_user_user";

                case "Notes":
                    return "doc_notepad";

                case "Documents":
                    return "doc_copy";

                case "Timeline":
                    return "tim_calendar";

                case "Data":
                    return "db_databases";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gives the page model type for each candidate tab; only ShowBySecurity decides whether a
        /// tab is shown.
        /// </summary>
        private Type ResolvePageModel(MatterTabs tabName)
        {
            switch (tabName)
            {
                case MatterTabs.Summary:
                    return typeof(MatterSummaryPageModel);

                case MatterTabs.Parties:
                    return typeof(MatterPartiesPageModel);

                case MatterTabs.Notes:
                    return typeof(MatterNotesPageModel);

                case MatterTabs.Documents:
                    return typeof(MatterDocumentsPageModel);

                case MatterTabs.Timeline:
                    return typeof(MatterTimelinePageModel);

                case MatterTabs.Data:
                    return typeof(MatterDataPageModel);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Holds the requested favourite state; its value is the opposite of IsVIP at the moment
        /// the command ran.
        /// </summary>
        public class FavouriteMatterAction : IUserAction
        {
            public bool IsFavourite;

            public FavouriteMatterAction(bool favourite)
            {
                IsFavourite = favourite;
            }
        }
    }
}
