/*
 * Builds the tabbed detail screen for a single matter. Configure stores the matter and resets the
 * tab map, and Show then wires the commands and subscriptions into one disposal bag that it
 * returns to the caller. Each master query result for this matter decides which tabs the user's
 * options allow and builds a page for each. Parties and Timeline are added only when the matter
 * has relationships or dates. Favourite toggles are published as an action that Show also handles,
 * so Configure must run before Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Reactive;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters {
    /// <summary>
    /// Page model whose Tabs array is rebuilt on each matching query result, while the tab-to-model
    /// map persists between results.
    /// </summary>
    public class MatterDetailsTabbedPageModel : RxnViewModel, IViewModelWithCfg<MatterDetailsTabbedPageModel.Cfg> {
        public class Cfg : PropertiesBasedCfg {
            public MatterSummary Matter { get; set; }
        }

        private readonly IResolvePages _resolver;
        private ICommand _createTimeslipCommand;
        private ICommand _createNoteCommand;
        private ICommand _favouriteCommand;
        private ICommand _matterCommand;
        private Page[] _tabPages;
        private bool _isVip;
        /// <summary>
        /// Maps each permitted tab to its page model type. Entries are added or overwritten but
        /// never removed, so a tab allowed by an earlier result stays in the map.
        /// </summary>
        private Dictionary<MatterTabs, Type> _tabTypes;
        private string _fileNumber;
        private int _matterId;
        private MatterSummary _matter;

        public ICommand CreateTimeslipCommand {
            get { return _createTimeslipCommand; }
            private set {
                if (Equals(_createTimeslipCommand, value)) {
                    return;
                }
                _createTimeslipCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand CreateNoteCommand {
            get { return _createNoteCommand; }
            private set {
                if (Equals(_createNoteCommand, value)) {
                    return;
                }
                _createNoteCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand FavouriteCommand {
            get { return _favouriteCommand; }
            private set {
                if (Equals(_favouriteCommand, value)) {
                    return;
                }
                _favouriteCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand MatterCommand {
            get { return _matterCommand; }
            private set {
                if (Equals(_matterCommand, value)) {
                    return;
                }
                _matterCommand = value;
                OnPropertyChanged();
            }
        }

        public Page[] Tabs {
            get { return _tabPages; }
            private set {
                // Arrays compare by reference here, so each newly built array raises a change even
                // when its pages match the old ones.
                if (Equals(Tabs, value)) {
                    return;
                }
                _tabPages = value;
                OnPropertyChanged();
            }
        }

        public bool IsVIP {
            get { return _isVip; }
            private set {
                if (_isVip == value) {
                    return;
                }
                _isVip = value;
                // VIPIcon is derived from IsVIP, so its change must be raised too or the star
                // image would go stale.
                OnPropertyChanged(nameof(VIPIcon));
                OnPropertyChanged();
            }
        }

        public string VIPIcon => IsVIP ? "nav_sha_star_fill.png" : "nav_sha_star.png";

        private Dictionary<MatterTabs, Type> _tabs {
            get { return _tabTypes; }
            set {
                if (Equals(_tabs, value)) {
                    return;
                }
                _tabTypes = value;
                OnPropertyChanged();
            }
        }

        public string Filenumber {
            get { return _fileNumber; }
            set {
                if (string.Equals(_fileNumber, value, StringComparison.Ordinal)) {
                    return;
                }
                _fileNumber = value;
                OnPropertyChanged();
            }
        }

        public int MatterId {
            get { return _matterId; }
            set {
                if (_matterId == value) {
                    return;
                }
                _matterId = value;
                OnPropertyChanged();
            }
        }

        public MatterDetailsTabbedPageModel(AppController app, INavigationService<IRxnPageModel> nav, IResolvePages resolver)
            : base(app, nav) {
            _resolver = resolver;
        }

        /// <summary>
        /// Dereferences cfg.Matter directly, so a null matter fails here. Filenumber is not set;
        /// the file number only becomes the page title.
        /// </summary>
        public void Configure(Cfg cfg) {
            // A fresh map per configuration keeps tabs from a previous matter out of this one.
            _tabs = new Dictionary<MatterTabs, Type>();
            MatterId = cfg.Matter.Id;
            PageTitle = cfg.Matter.FileNumber;
            _matter = cfg.Matter;
        }

        public override IDisposable Show() {
            var disposeBag = new CompositeDisposable();

            // The order listed here does not decide the final tab order; that is fixed by the sort
            // further down.
            var tabsToShow = new[] {
                                       MatterTabs.Summary,
                                       MatterTabs.Parties,
                                       MatterTabs.Notes,
                                       MatterTabs.Documents,
                                       MatterTabs.Timeline,
                                       MatterTabs.Data
                                   };

            CreateNoteCommand = _publish.OnExecute(_ => _nav.Push<CreateFileNotePageModel, CreateFileNotePageModel.Cfg>(new CreateFileNotePageModel.Cfg { Summary = _matter }, false))
                                                   .DisposedBy(disposeBag);

            CreateTimeslipCommand = _publish.OnExecute(_ => _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg { Matter = _matter, ShouldToastValidationWarning = false }, false))
                                                   .DisposedBy(disposeBag);

            // Publishes the opposite of the current state rather than changing IsVIP directly; the
            // handler registered below applies it.
            FavouriteCommand = _publish.OnExecute(_ => new FavouriteMatterAction(!IsVIP)).DisposedBy(disposeBag);

            // Only MatterMasterQuery results pass, and results for other matter ids are dropped,
            // so a shared subscription can serve many open matters.
            _app.Matter.MatterSubscription.Where(s => s is MatterMasterQuery).UpdateUIWith(s => {
                MatterMasterQuery result = s as MatterMasterQuery;

                if (result.Matter?.Id != MatterId) {
                    return;
                }

                // Without options nothing is rebuilt and IsLoading is left unchanged.
                if (result.Options?.MatterOptions != null) {
                    tabsToShow.ForEach(t => {
                        if (ShowBySecurity(t, result.Options.MatterOptions)) {
                            // Indexer assignment overwrites, so a repeated result does not
                            // duplicate entries.
                            _tabs[t] = ResolvePageModel(t);
                        }
                    });

                    // Parties and Timeline are held back here and appended below only when the
                    // matter has data for them. Each rebuild resolves new page instances.
                    Tabs = _tabs.Where(t => t.Key != MatterTabs.Timeline && t.Key != MatterTabs.Parties).Select(t => GetMatterPageFor(t.Value, t.Key.ToString())).ToArray();

                    if (result.Matter == null) {
                        return;
                    }

                    Matter e = result.Matter;
                    IsVIP = e.IsVip;

                    // Parties is allowed by default in ShowBySecurity, so it appears whenever
                    // relationships exist.
                    if (e.Relationships.Relationships.Any()) {
                        if (Tabs.All(p => p.Title != "Parties")) {
                            Tabs = Tabs.Concat(_tabs.Where(t => t.Key == MatterTabs.Parties).Select(t => GetMatterPageFor(t.Value, t.Key.ToString()))).ToArray();
                        }
                    }

                    if (e.Dates.Dates.Any()) {
                        if (Tabs.All(p => p.Title != "Timeline")) {
                            // If critical dates are not permitted, Timeline is absent from the map
                            // and Concat adds nothing.
                            Tabs = Tabs.Concat(_tabs.Where(t => t.Key == MatterTabs.Timeline).Select(t => GetMatterPageFor(t.Value, t.Key.ToString()))).ToArray();
                        }
                    }

                    IsLoading = false;

                    // Titles are enum names set in GetMatterPageFor, so a case-insensitive parse
                    // recovers each tab and sorts by enum value. For example, a Parties page
                    // appended last moves to its enum position.
                    Tabs = Tabs.OrderBy(p => Enum.Parse(typeof(MatterTabs), p.Title, true)).ToArray();

                    if (Tabs.Count() > 0) {
                        // Only the first tab is told it is about to appear; the other tabs are not
                        // triggered here.
                        if (Tabs[0] is LoadOnAppearPage lpa) {
                            lpa.AboutToAppear();
                        }
                    }
                }
            }).Until(OnError).DisposedBy(disposeBag);

            // Applies a favourite toggle locally first, then sends the new value for this matter
            // id to the app's matter service.
            this.OnReactionTo<FavouriteMatterAction>()
                .UpdateUIWith(s => {
                    IsVIP = s.IsFavourite;
                    _app.Matter.FavouriteMatter(MatterId, IsVIP);
                })
                .Until(OnError)
                .DisposedBy(disposeBag);

            return disposeBag;
        }

        /// <summary>
        /// Gates each tab on a matter option. Summary depends on financial access and Notes on
        /// message access. Parties has no option and reaches the default, so it is always
        /// permitted.
        /// </summary>
        private bool ShowBySecurity(MatterTabs tab, MatterOptions options) {
            switch (tab) {
                case MatterTabs.Documents:
                    return options.CanShowDocuments;
                case MatterTabs.Notes:
                    return options.CanShowMessages;
                case MatterTabs.Timeline:
                    return options.CanShowCriticalDates;
                case MatterTabs.Summary:
                    return options.CanShowFinancials;
                case MatterTabs.Data:
                    return options.CanShowGeneral;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Resolves a page for the given model type, passing the matter and its file number as
        /// configuration. The title must stay equal to the enum name, because the sort and the
        /// Parties and Timeline checks rely on it.
        /// </summary>
        private Page GetMatterPageFor(Type model, string title) {
            string icon = GetIconForTitle(title);
            Page page = _resolver.ResolvePageWithModel(model, new MatterDetailsCfg{
                FileNumber = _matter.FileNumber,
                MatterSummary = _matter
            });

            // The string converts implicitly to a FileImageSource; an unmatched title yields a
            // null icon name.
            page.Icon = (FileImageSource) icon;
            page.Title = title;

            return page;
        }

        /// <summary>
        /// Keys on the tab title, which equals the MatterTabs name passed from the map.
        /// </summary>
        private string GetIconForTitle(string title) {
            switch (title) {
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
            }

            return null;
        }

        /// <summary>
        /// Every tab in tabsToShow has a case here; null is returned only for other enum values.
        /// </summary>
        private Type ResolvePageModel(MatterTabs tabName) {
            switch (tabName) {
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
        /// Carries the requested favourite state from FavouriteCommand to the reaction registered
        /// in Show.
        /// </summary>
        public class FavouriteMatterAction : IUserAction {
            public bool IsFavourite;

            public FavouriteMatterAction(bool favourite) {
                IsFavourite = favourite;
            }
        }
    }
}
