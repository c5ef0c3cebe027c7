/*
 * Shows a paged, searchable list of matters in a Xamarin.Forms view model, filtered by type,
 * status, search text and optionally a party. Configure sets the starting filters and creates the
 * first ContinuationToken. Show wires reactions that turn each filter change, refresh or next-page
 * request into a LookupMatterList pushed into one BehaviorSubject, whose subscriber sends it to
 * the party or matter service with the current token. Replies come back through MatterSubscription
 * or PartySubscription, are matched on the token id and flow into MattersFiltered through
 * NextItems. The shared _continuation is replaced for each new filter so that late replies to
 * older queries are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using MelnoMex.Common.Client.Events;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Common;
using BelvoVio.Features.Composition;
using static BelvoVio.Features.Composition.EventPublishingOsBridge;
using BelvoVio.Features.Connect;
using BelvoVio.Features.InfiniteScroll;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Support;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Splat;
using Xamarin.Forms;
using Action = System.Action;

namespace BelvoVio.Features.Matters.MatterList
{
    /// <summary>
    /// Acts both as the page's view model and as an IRxnQuestion, so a selection can be sent back
    /// as a MatterSelected reply addressed to AskedBy.
    /// </summary>
    public class MattersListPageModel : RxnViewModel, IViewModelWithCfg<MattersListPageModel.Cfg>, IRxnQuestion
    {
        /// <summary>
        /// The subject that MattersFiltered is linked to in the constructor; the reply handlers in
        /// Show push each page of cells through it. It starts with an empty list, and as a
        /// BehaviorSubject it hands its latest batch to each new subscriber.
        /// </summary>
        private BehaviorSubject<IEnumerable<MatterListCellModel>> NextItems
        {
            get { return _nextItems; }
            set
            {
                if (Equals(NextItems, value))
                {
                    return;
                }
                _nextItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// PageTitle is built from whatever TypeFilter holds at this point, which is the enum
        /// default until Configure assigns it.
        /// </summary>
        public MattersListPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = TypeFilter + " Matters";
            Me = me;
            NextItems = new BehaviorSubject<IEnumerable<MatterListCellModel>>(new List<MatterListCellModel>());
            // Both callbacks are evaluated lazily. OnCanLoadMore reads _continuation, which is
            // only assigned in Configure, so Configure must run before the collection asks whether
            // it can load more. OnBeforeLoadMore publishes ShowNextPage, which the reaction in
            // Show turns into a next-page query.
            MattersFiltered = new InfiniteScrollCollection<MatterListCellModel>(new List<MatterListCellModel>())
            {
                OnCanLoadMore = () => _continuation.HasMore,
                OnBeforeLoadMore = () => _publish(new ShowNextPage())
            };
            // Links NextItems to the collection, so reply handlers append or replace rows by
            // calling NextItems.OnNext instead of editing MattersFiltered directly.
            MattersFiltered.SetLoadSubscription(NextItems);
            FinishedLoading = false;
            SearchingAll = TypeFilter == FilterOptionsType.All;
            IsConnect = AppTypeExtensions.IsConnect(AppConst.AppVersion);
        }

        /// <summary>
        /// Must run before Show. It creates the first ContinuationToken, whose TokenID Show's
        /// reactions cancel and compare against.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            EmptyListText =
                "Your Recents list is empty. Tap All for access to all matters. As you select a particular matter it will be added to the recents list";
            OnVerbose("Selecting fileNumber: {0}", cfg.SelectedFileNumber);
            _selectedFileNumber = cfg.SelectedFileNumber;
            _defaultMatter = cfg.DefaultMatter;
            AskedBy = cfg.AskedBy;
            Party = cfg.Party;
            StatusFilter = FilterOptionsStatus.Current;
            // A missing TypeFilter falls back to the settings. For example, with
            // ShouldShowFavouriteMattersFirst set the list opens on Favourite; otherwise it opens
            // on Recent.
            TypeFilter = cfg.TypeFilter ?? (_app.Settings.ShouldShowFavouriteMattersFirst
                             ? FilterOptionsType.Favourite
                             : FilterOptionsType.Recent);
            // Recomputed because the constructor derived SearchingAll from the default TypeFilter,
            // before the configured value was known.
            SearchingAll = TypeFilter == FilterOptionsType.All;
            SearchMatterTitle = "Search " + TypeFilter + " Matters";
            ForSettings = cfg.ForSettings;
            _continuation = new ContinuationToken();
            // With a party, the list holds that party's matters whatever the type, so the title
            // drops the type name.
            if (Party != null)
            {
                SearchMatterTitle = "Search Matters";
            }
        }

        private FilterOptionsType _typeFilter;
        private FilterOptionsStatus _statusFilter;
        private ICommand _settingsCommand;
        private ICommand _supportCommand;
        private bool _forSettings;
        private InfiniteScrollCollection<MatterListCellModel> _mattersFiltered;
        private string _searchMatterTitle;
        private string _searchFilter;
        private string _emptyListText;
        private PartySummary _party;
        private MatterListCellModel _selectedMatter;
        private bool _searchingAll;
        private bool _hasMoreMatters;
        private bool _finishedLoading;
        /// <summary>
        /// Backs NewFilterLoad.
        /// </summary>
        private bool _refreshFilter;
        private RxnSource _askedBy;
        private RxnSource _me;
        private ICommand _moreMattersCommand;
        private ICommand _selectMatterCommand;
        private ICommand _refreshMatters;
        private ICommand _favouriteMatterCommand;
        private bool _showRecentMessage;
        private bool _noMatters;
        private bool _isLookupUpFirstMatters;
        private bool _isConnect;
        /// <summary>
        /// Holds the id of the query in flight and the paging state (TotalCount, HasMore,
        /// Continue). Replacing it gives later replies a new id to match, so replies still carrying
        /// the old id are ignored.
        /// </summary>
        private ContinuationToken _continuation;
        /// <summary>
        /// Pinned at the top of the list by ClearMatters whenever there is no search text.
        /// </summary>
        private MatterSummary _defaultMatter;
        /// <summary>
        /// Compared with each matter's FileNumber to set IsSelected. When it is null, a fixed
        /// fallback string is compared instead, so Equals never receives null.
        /// </summary>
        private string _selectedFileNumber;
        private BehaviorSubject<IEnumerable<MatterListCellModel>> _nextItems;

        /// <summary>
        /// The private setter is also reached from GetMatterQuery. The equality guard matters
        /// there: the TypeFilter reaction passes the current value back in, so the setter returns
        /// early instead of raising a second change notification.
        /// </summary>
        public FilterOptionsType TypeFilter
        {
            get { return _typeFilter; }
            private set
            {
                if (_typeFilter == value)
                {
                    return;
                }
                _typeFilter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting it raises the notification that Show's StatusFilter reaction observes. When the
        /// TypeFilter reaction sets Current for All and the status was something else, that
        /// reaction issues its own query with a fresh token.
        /// </summary>
        public FilterOptionsStatus StatusFilter
        {
            get { return _statusFilter; }
            set
            {
                if (_statusFilter == value)
                {
                    return;
                }
                _statusFilter = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Used by the RefreshMatterList reaction before it builds a new query. It cancels the
        /// outstanding query and swaps in a new token, so a reply to the cancelled query no longer
        /// matches TokenID and is dropped.
        /// </summary>
        private void ClearMatters()
        {
            MattersFiltered.Clear();
            _app.CancelQuery(_continuation.TokenID);
            _continuation = new ContinuationToken();
            // The default matter is re-inserted at index 0 only when the search box is blank, so a
            // search shows only real results.
            if(_defaultMatter != null && SearchFilter.IsNullOrWhitespace())
                MattersFiltered.Insert(0,new MatterListCellModel { Matter = _defaultMatter, IsInprotech = _app.Settings.SourceSystem == (int)SourceSystem.InProtech });
        }
        

        public ICommand SettingsCommand
        {
            get { return _settingsCommand; }
            set
            {
                if (Equals(_settingsCommand, value))
                {
                    return;
                }
                _settingsCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand SupportCommand
        {
            get { return _supportCommand; }
            set
            {
                if (Equals(_supportCommand, value))
                {
                    return;
                }
                _supportCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds a new three-item array on each read, in the order All, Current, Complete.
        /// </summary>
        public object[] StatusFilterTypes => new object[]
        {
            FilterOptionsStatus.All, FilterOptionsStatus.Current, FilterOptionsStatus.Complete
        };

        public bool ForSettings
        {
            get { return _forSettings; }
            set
            {
                if (_forSettings == value)
                {
                    return;
                }
                _forSettings = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// For the InProtech source system, Complete is relabelled "Dead". For any other system the
        /// dictionary is empty.
        /// </summary>
        public Dictionary<object, string> FilterTypeTerminoligy
        {
            get
            {
                var dict = new Dictionary<object, string>();
                if (_app.Settings.SourceSystem == (int)SourceSystem.InProtech)
                    dict.Add(FilterOptionsStatus.Complete, "Dead");
                return dict;
            }
        }

        public InfiniteScrollCollection<MatterListCellModel> MattersFiltered
        {
            get { return _mattersFiltered; }
            private set
            {
                if (Equals(MattersFiltered, value))
                {
                    return;
                }
                _mattersFiltered = value;
                OnPropertyChanged();
            }
        }

        public string SearchMatterTitle
        {
            get { return _searchMatterTitle; }
            private set
            {
                if (string.Equals(_searchMatterTitle, value))
                {
                    return;
                }
                _searchMatterTitle = value;
                OnPropertyChanged();
            }
        }

        public string SearchFilter
        {
            get { return _searchFilter; }
            set
            {
                if (string.Equals(_searchFilter, value))
                {
                    return;
                }
                _searchFilter = value;
                OnPropertyChanged();
            }
        }

        public string EmptyListText
        {
            get { return _emptyListText; }
            set
            {
                if (string.Equals(_emptyListText, value))
                {
                    return;
                }
                _emptyListText = value;
                OnPropertyChanged();
            }
        }

        public PartySummary Party
        {
            get { return _party; }
            set
            {
                if (Equals(_party, value))
                {
                    return;
                }
                _party = value;
                OnPropertyChanged();
            }
        }

        public MatterListCellModel SelectedMatter
        {
            get { return _selectedMatter; }
            set
            {
                if (Equals(_selectedMatter, value))
                {
                    return;
                }
                _selectedMatter = value;
                OnPropertyChanged();
            }
        }

        public bool SearchingAll
        {
            get { return _searchingAll; }
            set
            {
                if (_searchingAll == value)
                {
                    return;
                }
                _searchingAll = value;
                OnPropertyChanged();
            }
        }

        public bool HasMoreMatters
        {
            get { return _hasMoreMatters; }
            private set
            {
                if (_hasMoreMatters == value)
                {
                    return;
                }
                _hasMoreMatters = value;
                OnPropertyChanged();
            }
        }

        public bool FinishedLoading
        {
            get { return _finishedLoading; }
            set
            {
                if (_finishedLoading == value)
                {
                    return;
                }
                _finishedLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set true whenever a new query is started, and cleared by either reply handler once
        /// results arrive.
        /// </summary>
        public bool NewFilterLoad
        {
            get { return _refreshFilter; }
            set
            {
                if (_refreshFilter == value)
                {
                    return;
                }
                _refreshFilter = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Passed to For() when SelectMatterCommand publishes MatterSelected, so the reply goes to
        /// whoever opened this list.
        /// </summary>
        public RxnSource AskedBy
        {
            get { return _askedBy; }
            set
            {
                if (Equals(_askedBy, value))
                {
                    return;
                }
                _askedBy = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// MatterListCategoryChanged events are applied only when IsFor(Me) holds.
        /// </summary>
        public RxnSource Me
        {
            get { return _me; }
            set
            {
                if (Equals(_me, value))
                {
                    return;
                }
                _me = value;
                OnPropertyChanged();
            }
        }

        public ICommand MoreMattersCommand
        {
            get { return _moreMattersCommand; }
            private set
            {
                if (Equals(_moreMattersCommand, value))
                {
                    return;
                }
                _moreMattersCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand SelectMatterCommand
        {
            get { return _selectMatterCommand; }
            private set
            {
                if (Equals(_selectMatterCommand, value))
                {
                    return;
                }
                _selectMatterCommand = value;
                OnPropertyChanged();
            }
        }


        public ICommand RefreshMattersCommand
        {
            get { return _refreshMatters; }
            private set
            {
                if (Equals(_refreshMatters, value))
                {
                    return;
                }
                _refreshMatters = value;
                OnPropertyChanged();
            }
        }

        public ICommand FavouriteMatterCommand
        {
            get { return _favouriteMatterCommand; }
            private set
            {
                if (Equals(_favouriteMatterCommand, value))
                {
                    return;
                }
                _favouriteMatterCommand = value;
                OnPropertyChanged();
            }
        }

        public bool ShowRecentMessage
        {
            get { return _showRecentMessage; }
            set
            {
                if (_showRecentMessage == value)
                {
                    return;
                }
                _showRecentMessage = value;
                OnPropertyChanged();
            }
        }

        public bool NoMatters
        {
            get { return _noMatters; }
            set
            {
                if (_noMatters == value)
                {
                    return;
                }
                _noMatters = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by GetMatterQuery when the list is empty as a query starts, and cleared by the reply
        /// handlers.
        /// </summary>
        public bool IsLookupUpFirstMatters
        {
            get { return _isLookupUpFirstMatters; }
            set
            {
                if (_isLookupUpFirstMatters == value)
                {
                    return;
                }
                _isLookupUpFirstMatters = value;
                OnPropertyChanged();
            }
        }

        public bool IsConnect
        {
            get { return _isConnect; }
            set
            {
                if (_isConnect == value)
                {
                    return;
                }
                _isConnect = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs only for the Connect app version. A MatterSelected then also opens
        /// ConnectMainPageModel for that matter, and the settings and support commands are created.
        /// </summary>
        public void SetupConnectReactions(CompositeDisposable onHide)
        {
            this.OnReactionTo<MatterSelected>()
                .Select(_ => _.Matter)
                .Do(m => { _publish(_nav.Push<ConnectMainPageModel, ConnectMainPageModel.Cfg>(new ConnectMainPageModel.Cfg { Matter = m })); })
                .Until(OnError).DisposedBy(onHide);
  
            // Opens Settings with a SelectTimePageModel.Cfg in Duration mode as its settings
            // configuration.
            SettingsCommand = _publish
                .OnExecute(_ => _nav.Push<SettingsPageModel, SettingsPageModel.Cfg>(new SettingsPageModel.Cfg
                {
                    SettingsCfg = new object[]
                    {
                        new SelectTimePageModel.Cfg
                        {
                           SelectionMode = TimeMode.Duration
                        }
                    }
                }));


            SupportCommand = _publish.OnExecute(_ => _nav.Push<SupportEmailPageModel>()).DisposedBy(onHide);
        }

        /// <summary>
        /// Wires every reaction each time the page is shown. The returned CompositeDisposable owns
        /// those subscriptions, so disposing it on hide stops them.
        /// </summary>
        public override IDisposable Show()
        {
            var onHide = new CompositeDisposable();
            
            if (AppConst.AppVersion.IsConnect())
            {
                SetupConnectReactions(onHide);
            }

            NewFilterLoad = true;

            // On Android, each AppResumed publishes RefreshMatterList, which clears the list and
            // queries again with the current filters.
            if (Device.OS == TargetPlatform.Android)
            {
                this.OnReactionTo<AppResumed>()
                    .Do(a => { _publish(new RefreshMatterList()); })
                    .Until(OnError)
                    .DisposedBy(onHide);
            }

            // Seeded with a query for the current filters and no search text. Because it is a
            // BehaviorSubject, the subscriber attached further down receives this seed at once,
            // and that sends the first lookup.
            var matterQuery = new BehaviorSubject<LookupMatterList>(GetMatterQuery(null)).DisposedBy(onHide);

            // Handles a new TypeFilter on the UI scheduler. It cancels the query in flight, starts
            // a fresh token, picks a status to match the type and pushes the new query into
            // matterQuery.
            this.OnReaction(RxRvApp.UIScheduler, _ => _.TypeFilter)
                .Select(qry =>
                {
                    // While Settings holds a matter notification in the Connect app, every type
                    // change navigates to the Connect main page for that notified matter, passing
                    // its id, title and notification type.
                    if (_app.Settings.MatterNotification != null && AppConst.AppVersion.IsConnect())
                    {
                        _publish(_nav.Push<ConnectMainPageModel, ConnectMainPageModel.Cfg>(
                            new ConnectMainPageModel.Cfg
                            {
                                Matter = new MatterSummary
                                {
                                    Id = _app.Settings.MatterNotification.MatterId,
                                    Title = _app.Settings.MatterNotification.MatterTitle
                                },
                                Notification = _app.Settings.MatterNotification.Type
                            }));
                    };

                    SearchingAll = TypeFilter == FilterOptionsType.All;
                    NewFilterLoad = true;
                    _app.CancelQuery(_continuation.TokenID);
                    _continuation = new ContinuationToken();
                    // The new type is read from the reaction's value rather than from the
                    // property.
                    var options = qry.ValueOf<MattersListPageModel, FilterOptionsType>(_ => _.TypeFilter);
                    // All starts on Current so a full search is not flooded with completed
                    // matters. Recent and Favourite show every status; for example, switching to
                    // Recent sets StatusFilter to All.
                    if (TypeFilter == FilterOptionsType.All)
                    {
                        StatusFilter = FilterOptionsStatus.Current;
                    }
                    else
                    {
                        StatusFilter = FilterOptionsStatus.All;
                    }
                    SearchMatterTitle = "Search " + options + " Matters";
                    PageTitle = "{0} Matters".FormatWith(options);
                    return GetMatterQuery(SearchFilter, options, StatusFilter);
                })
                .PipeTo(matterQuery).DisposedBy(onHide);

            // Search text is throttled by half a second. Typing "smi" then "th" within that window
            // yields one query for "smith", sent once the text stops changing.
            this.OnReaction(RxRvApp.UIScheduler, _ => _.SearchFilter)
                .Throttle(TimeSpan.FromSeconds(0.5))
                .Select(qry =>
                {
                    NewFilterLoad = true;
                    _continuation = new ContinuationToken();
                    var options = qry.ValueOf<MattersListPageModel, string>(_ => _.SearchFilter);
                    // Passes only the text and the type, so StatusFilter stays unchanged because
                    // GetMatterQuery keeps it when null.
                    return GetMatterQuery(options, TypeFilter);
                })
                .PipeTo(matterQuery).DisposedBy(onHide);

            // Status changes only re-query when TypeFilter is All. Otherwise null is pushed, and
            // the matterQuery subscriber drops null.
            this.OnReaction(RxRvApp.UIScheduler, _ => _.StatusFilter).Select(qry =>
            {
                if (TypeFilter != FilterOptionsType.All) return null;
                NewFilterLoad = true;
                _app.CancelQuery(_continuation.TokenID);
                _continuation = new ContinuationToken();
                var options = qry.ValueOf<MattersListPageModel, FilterOptionsStatus>(_ => _.StatusFilter);
                return GetMatterQuery(SearchFilter, TypeFilter, options);
            }).PipeTo(matterQuery).DisposedBy(onHide);
            // Unlike the throttled query, this reaction clears FinishedLoading on every keystroke.
            this.OnReaction(RxRvApp.UIScheduler, _ => _.SearchFilter).Select(qry => false).UpdateUIWith(o => FinishedLoading = o).Until(OnError).DisposedBy(onHide);
            // Sends every non-null query with the current token. Queries with a NameId (set when a
            // Party is configured) go to the party service; all others go to the matter service.
            matterQuery
                .Subscribe(s =>
                {
                    if (s == null) return;
                    if (s.NameId != null)
                        _app.Party.GetMatterList(s, _continuation);
                    else
                        _app.Matter.GetMatterList(s, _continuation);
                }).DisposedBy(onHide);
            // Requests the next page through the same ShowNextPage path the infinite-scroll
            // collection uses.
            MoreMattersCommand = _publish.OnExecute(new ShowNextPage());

            // A refresh clears the list and resets the token through ClearMatters, then re-queries
            // with the current search text. Type and status are kept because GetMatterQuery
            // receives null for both.
            this.OnReaction<IEvent>().OfType<RefreshMatterList>()
                .Do(a => OnVerbose("Refreshing"))
                .Select(_ =>
                {
                    ClearMatters();
                    return GetMatterQuery(SearchFilter);
                })
                .PipeTo(matterQuery).DisposedBy(onHide);

           RefreshMattersCommand = _publish.OnExecute(_ => new RefreshMatterList());

            // The command parameter must be a MatterListCellModel. Its matter is published as a
            // MatterSelected reply to AskedBy.
            SelectMatterCommand =
                _publish.OnExecute(m => new MatterSelected(((MatterListCellModel)m).Matter).For(AskedBy));

            // A category change addressed to Me sets TypeFilter, which then fires the TypeFilter
            // reaction above. This subscription is disposed with the view model itself rather than
            // with onHide.
            this.OnReactionTo<MatterListCategoryChanged>(RxRvApp.UIScheduler).Where(s => s.IsFor(Me))
                .Do(changed => { TypeFilter = changed.TypeFilter; }).Until(OnError).DisposedBy(this);

            // Advances paging on the existing token and queries with shouldClear false, so rows
            // already loaded stay. Once HasMore is false, further requests are ignored.
            this.OnReactionTo<ShowNextPage>(RxRvApp.UIScheduler)
                .Do(next =>
                {
                    CurrentThreadScheduler.Instance.Run(() =>
                    {
                        if (_continuation.HasMore == false) return;
                        // The token object is advanced rather than replaced, so replies for the
                        // next page are still matched by its TokenID.
                        _continuation.Continue();
                        matterQuery.OnNext(GetMatterQuery(SearchFilter, TypeFilter, StatusFilter, false));
                    });
                })
                .Until(OnError).DisposedBy(onHide);

            // Handles matter-service replies on the UI thread. Replies whose QueryId is not the
            // current TokenID belong to a superseded filter and are ignored.
            _app.Matter.MatterSubscription.Where(s => s is MatterListQuery).UpdateUIWith(s =>
            {
                if (s.QueryId != _continuation.TokenID) return;

				var data = s as MatterListQuery;
                // RecordCount becomes the token's total, from which HasMore and the
                // infinite-scroll OnCanLoadMore are derived.
                _continuation.TotalCount = data.MatterLookupList.RecordCount;
                HasMoreMatters = _continuation.HasMore;

                // An empty collection means this is a first page, so a fresh list is built;
                // otherwise only the new cells are pushed to be appended.
                if (MattersFiltered.Count == 0)
                {
                    var list = new List<MatterListCellModel>();
                    // In settings mode, a placeholder matter with Id -1 heads the first page,
                    // ahead of the real results.
                    if(ForSettings)
                        list.Add(new MatterListCellModel { Matter = new MatterSummary { Id = -1 } });
                    foreach (var item in data.MatterLookupList.Matters.Select(CreateMatterItemFrom))
                        list.Add(item);
                    NextItems.OnNext(list);
                }
                else
                {
                    var newM = data.MatterLookupList.Matters.Select(CreateMatterItemFrom);
                    NextItems.OnNext(newM);
                }
                NewFilterLoad = false;
                IsLoading = false;
                IsLookupUpFirstMatters = false;
                // NoMatters is recomputed from the collection's count after the batch has been
                // pushed.
                NoMatters = MattersFiltered?.Count == 0;
                // The recents hint shows only for the Recent type with a blank search.
                ShowRecentMessage = TypeFilter == FilterOptionsType.Recent && SearchFilter.IsNullOrWhitespace();

            }).Until(OnError).DisposedBy(onHide);

            _app.Party.PartySubscription.Where(s => s is PartyMattersMasterQuery).UpdateUIWith(s =>
            {
                // As in the matter handler, a party reply with a stale query id is ignored.
                if (s.QueryId != _continuation.TokenID)
                {
                    return;
                }

				var data = s as PartyMattersMasterQuery;
                // The party reply carries its total under Partydetails.Matters, and it feeds the
                // same paging state as matter replies.
                _continuation.TotalCount = data.Partydetails.Matters.RecordCount;
                HasMoreMatters = _continuation.HasMore;
           
                // Party results are pushed whether the list is empty (first page) or not (next page).
                {
                    // Unlike the matter handler, no settings placeholder row is added for party
                    // results.
                    var newM = data.Partydetails.Matters.Matter.Select(CreateMatterItemFrom);
                    NextItems.OnNext(newM);
                }
                NewFilterLoad = false;
                IsLoading = false;
                IsLookupUpFirstMatters = false;
                NoMatters = MattersFiltered?.Count == 0;
                ShowRecentMessage = TypeFilter == FilterOptionsType.Recent && SearchFilter.IsNullOrWhitespace();
            }).Until(OnError).DisposedBy(onHide);

            // Wraps the tapped cell in a FavouriteMatterAction; the reaction below does the actual
            // toggle.
            FavouriteMatterCommand = _publish.OnExecute(curr =>new FavouriteMatterAction{Matter = (MatterListCellModel) curr}).DisposedBy(onHide);

            // Toggles a matter's favourite (IsVIP) state, then rebuilds the list so the affected
            // row is redrawn.
            this.OnReactionTo<FavouriteMatterAction>().UpdateUIWith(s =>
            {
                // Called before the local flag flips, so !IsVIP is the requested new state. For
                // example, a matter with IsVIP false is sent true, then marked true locally.
                _app.Matter.FavouriteMatter(s.Matter.Matter.Id, !s.Matter.Matter.IsVIP);
                s.Matter.Matter.IsVIP = !s.Matter.Matter.IsVIP;
                // Snapshots the rows before clearing, so order is kept and the matching row can be
                // replaced by a fresh cell.
                var current = MattersFiltered.ToList();
                MattersFiltered.Clear();
                for (int i = 0; i < current.Count; i++)
                {
                    if (current[i].Matter.Id == s.Matter.Matter.Id)
                    {
                        current[i] = new MatterListCellModel
                        {
                            Matter = s.Matter.Matter,
                            IsSelected = s.Matter.Matter.FileNumber.Equals(_selectedFileNumber ?? "`"),
                            FavouriteCommand = FavouriteMatterCommand,
                            IsInprotech = _app.Settings.SourceSystem == (int)SourceSystem.InProtech
                        };
                    }
                }
                foreach (var m in current)
                    MattersFiltered.Add(m);
            }).Until(OnError).DisposedBy(onHide);

            return onHide;
        }

        /// <summary>
        /// Turns a service matter into a list cell. A matter with no client takes the configured
        /// party's formatted name, which mutates the passed summary.
        /// </summary>
        private MatterListCellModel CreateMatterItemFrom(MatterSummary m)
        {
            if (m.Client.IsNullOrWhitespace() && Party != null)
                m.Client = Party.FormattedName;
            return new MatterListCellModel
            {
                Matter = m,
                IsSelected = m.FileNumber.Equals(_selectedFileNumber ?? "`"),
                FavouriteCommand = FavouriteMatterCommand,
                IsInprotech = _app.Settings.SourceSystem == (int)SourceSystem.InProtech
            };
        }

        /// <summary>
        /// Builds the lookup for the given or current filters and clears the list on the UI
        /// scheduler unless shouldClear is false (next-page requests). For example,
        /// GetMatterQuery("smith") with Recent and All gives LookupMatterList(Recent, All,
        /// "smith").
        /// </summary>
        LookupMatterList GetMatterQuery(string filter = null, FilterOptionsType? options = null, FilterOptionsStatus? status = null, bool shouldClear = true)
        {
            // Scheduled rather than run inline, so the clear happens on the UI scheduler whichever
            // thread calls this.
            Scheduler.Schedule(RxRvApp.UIScheduler, () =>
            {
                if (shouldClear)
                {
                    MattersFiltered?.Clear();
                }
            });

            NoMatters = MattersFiltered?.Count == 0;

            if (NoMatters)
            {
                IsLookupUpFirstMatters = true;
            }
            OnVerbose("Got new filter: {0}, options: {1}", filter, TypeFilter);

            // A null option or status keeps the current value. A non-null value that differs
            // updates the property, raising its change notification.
            TypeFilter = options ?? TypeFilter;
            StatusFilter = status ?? StatusFilter;
            var matterQuery = new LookupMatterList(TypeFilter, StatusFilter, filter);
            // A NameId makes the matterQuery subscriber route this lookup to the party service
            // instead of the matter service.
            if (Party != null)
            {
                matterQuery.NameId = Party.Id;
            }
            return matterQuery;
        }

        /// <summary>
        /// Navigation configuration read by Configure. TypeFilter is nullable so that its absence
        /// selects the settings-based default.
        /// </summary>
        public class Cfg : PropertiesBasedCfg, IRxnQuestion
        {
            public string SelectedFileNumber { get; set; }
            public MatterSummary DefaultMatter { get; set; }
            public PartySummary Party { get; set; }
            public FilterOptionsType? TypeFilter { get; set; }
            public RxnSource AskedBy { get; set; }
            public bool ForTimesheet { get; set; }
            public bool ForSettings { get; set; }
        }

        /// <summary>
        /// An action carrying a single matter, set once through its constructor.
        /// </summary>
        public class DefaultMatter : IAction
        {
            public DefaultMatter(MatterSummary matter)
            {
                Matter = matter;
            }

            public MatterSummary Matter { get; private set; }
        }

        /// <summary>
        /// Published by SelectMatterCommand as a reply to AskedBy. In the Connect app,
        /// SetupConnectReactions also reacts to it by opening the Connect main page.
        /// </summary>
        public class MatterSelected : IAction, IRxnResponse, IUserAction
        {
            public MatterSelected(MatterSummary matter)
            {
                Matter = matter;
            }

            public MatterSummary Matter { get; private set; }

            public string InReplyTo { get; set; }
        }

        /// <summary>
        /// Changes this list's type when addressed to its Me source. The parameterless constructor
        /// leaves TypeFilter at the enum default.
        /// </summary>
        public class MatterListCategoryChanged : IRxnResponse, IUserAction, IAction
        {
            public FilterOptionsType TypeFilter { get; private set; }

            public MatterListCategoryChanged(FilterOptionsType typeFilter)
            {
                TypeFilter = typeFilter;
            }

            public MatterListCategoryChanged() { }
            public string InReplyTo { get; set; }
        }

        /// <summary>
        /// Carries the tapped cell to the favourite reaction in Show.
        /// </summary>
        public class FavouriteMatterAction : IUserAction, IAction
        {
            public MatterListCellModel Matter { get; set; }
        }

        /// <summary>
        /// Published by the infinite-scroll collection and MoreMattersCommand to request the next
        /// page when the token has more.
        /// </summary>
        public class ShowNextPage : IAction, IUserAction { }

        /// <summary>
        /// Published by RefreshMattersCommand and on Android resume. Show's reaction clears the
        /// list and queries again.
        /// </summary>
        public class RefreshMatterList : IAction, IUserAction { }

       
    }
}
