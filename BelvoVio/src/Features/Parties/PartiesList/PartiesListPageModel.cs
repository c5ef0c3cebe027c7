/*
 * Drives a searchable, paged list of parties that is filled through a reactive query pipeline.
 * Configure sets the requester, an optional default party and the first titles before Show runs.
 * Show then feeds type-filter changes, throttled search-text changes, refresh events and next-page
 * requests into one BehaviorSubject of LookupPartyList queries. Each query goes out through
 * _app.Party.GetPartyList with the shared _continuation token. Results come back on
 * _app.Party.PartySubscription, and only those whose QueryId matches the current token are
 * appended to PartiesFiltered. Replacing _continuation on each filter change or refresh is what
 * makes results of older queries be ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Component;
using static BelvoVio.Features.Composition.EventPublishingOsBridge;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.Features.Parties.PartiesList
{
    public class PartiesListPageModel : RxnViewModel, IViewModelWithCfg<PartiesListPageModel.Cfg>
    {
        /// <summary>
        /// Changed only by GetPartyQuery or a PartyListCategoryChanged event. Each real change
        /// reloads the list through the TypeFilter reaction in Show.
        /// </summary>
        private FilterOptionsType _typeFilter;
        private PartyListCellModel _selectedPartyCell;
        private string _searchPartyTitle;
        private string _searchFilter;
        private string _emptyListText;
        private bool _shouldShowResults;
        private bool _hasMoreParties;
        private bool _isLookingUpTickets;
        private bool _finishedLoading;
        private bool _newFilterLoad;
        private RxnSource _askedBy;
        private ICommand _morePartiesCommand;
        private ICommand _selectPartyCommand;
        private ICommand _refreshPartiesCommand;
        private ICommand _createTimeslipCommand;
        private ObservableCollectionFast<PartyListCellModel> _partiesFiltered;
        /// <summary>
        /// Set from Cfg in Configure. ClearParties pins it at the top of the list whenever the
        /// search text is blank.
        /// </summary>
        private PartySummary _defaultParty;
        private string _selectedParty;
        /// <summary>
        /// Shared paging state. It is replaced with a fresh token on each new filter or refresh and
        /// advanced by GetNextPage. It is sent with every query and compared against each result's
        /// QueryId.
        /// </summary>
        private ContinuationToken _continuation;
        private bool _searchingAll;
        private bool _showRecentMessage;
        private bool _noParties;
        private bool _isLookupUpFirstParties;

        public FilterOptionsType TypeFilter
        {
            get => _typeFilter;
            private set
            {
                if (_typeFilter == value) return;
                _typeFilter = value;
                OnPropertyChanged("TypeFilter");
            }
        }

        public PartyListCellModel SelectedParty
        {
            get => _selectedPartyCell;
            set
            {
                if (Equals(_selectedPartyCell, value)) return;
                _selectedPartyCell = value;
                OnPropertyChanged("SelectedParty");
            }
        }

        public string SearchPartyTitle
        {
            get => _searchPartyTitle;
            private set
            {
                if (string.Equals(_searchPartyTitle, value, StringComparison.Ordinal)) return;
                _searchPartyTitle = value;
                OnPropertyChanged("SearchPartyTitle");
            }
        }

        /// <summary>
        /// Bound to the search box. Each change sets FinishedLoading to false at once, and after
        /// 0.5 s with no further change it starts a fresh query from the first page.
        /// </summary>
        public string SearchFilter {
            get => _searchFilter;
            set
            {
                if(string.Equals(_searchFilter, value, StringComparison.Ordinal)) return;
                _searchFilter = value;
                OnPropertyChanged("SearchFilter");
            }
        }

        public string EmptyListText
        {
            get => _emptyListText;
            set
            {
                if (string.Equals(_emptyListText, value, StringComparison.Ordinal)) return;
                _emptyListText = value;
                OnPropertyChanged("EmptyListText");
            }
        }
        
        /// <summary>
        /// Gate for the query subscriber at the end of Show: while it is false, queries are still
        /// built but none is sent. It is false only for the Recent filter with blank search text.
        /// </summary>
        public bool ShouldShowResults
        {
            get => _shouldShowResults;
            set
            {
                if(_shouldShowResults == value) return;
                _shouldShowResults = value;
                OnPropertyChanged("ShouldShowResults");
            }
        }

        /// <summary>
        /// Copied from the continuation token after each accepted result, so it follows the record
        /// count the last result reported.
        /// </summary>
        public bool HasMoreParties {
            get => _hasMoreParties;
            private set
            {
                if(_hasMoreParties == value) return;
                _hasMoreParties = value;
                OnPropertyChanged("HasMoreParties");
            }
        }

        public bool IsLookingUpParties
        {
            get => _isLookingUpTickets;
            set
            {
                if(_isLookingUpTickets == value) return;
                _isLookingUpTickets = value;
                OnPropertyChanged("IsLookingUpParties");
            }
        }
        public bool FinishedLoading
        {
            get => _finishedLoading;
            set
            {
                if (_finishedLoading == value) return;
                _finishedLoading = value;
                OnPropertyChanged("FinishedLoading");
            }
        }
        
        /// <summary>
        /// Set to true when a new type or search filter starts a query, and set back to false when
        /// a matching result arrives.
        /// </summary>
        public bool NewFilterLoad {
            get => _newFilterLoad;
            set
            {
                if(_newFilterLoad == value) return;
                _newFilterLoad = value;
                OnPropertyChanged("NewFilterLoad");
            }
        }
        
        public RxnSource AskedBy
        {
            get => _askedBy;
            set
            {
                if(Equals(_askedBy, value))return;
                _askedBy = value;
                OnPropertyChanged("AskedBy");
            }
        }
        
        public ICommand MorePartiesCommand
        {
            get => _morePartiesCommand;
            private set
            {
                if(Equals(_morePartiesCommand, value))return;
                _morePartiesCommand = value;
                OnPropertyChanged("MorePartiesCommand");
            }
        }
        
        public ICommand SelectPartyCommand
        {
            get => _selectPartyCommand;
            private set
            {
                if(Equals(_selectPartyCommand, value))return;
                _selectPartyCommand = value;
                OnPropertyChanged("SelectPartyCommand");
            }
        }
        
        public ICommand RefreshPartiesCommand
        {
            get => _refreshPartiesCommand;
            private set
            {
                if(Equals(_refreshPartiesCommand, value))return;
                _refreshPartiesCommand = value;
                OnPropertyChanged("RefreshPartiesCommand");
            }
        }
        
        public ICommand CreateTimeslipCommand
        {
            get => _createTimeslipCommand;
            private set
            {
                if(Equals(_createTimeslipCommand, value))return;
                _createTimeslipCommand = value;
                OnPropertyChanged("CreateTimeslipCommand");
            }
        }

        /// <summary>
        /// Created once in the constructor and then only cleared and refilled, so bindings keep the
        /// same instance.
        /// </summary>
        public ObservableCollectionFast<PartyListCellModel> PartiesFiltered
        {
            get => _partiesFiltered;
            private set
            {
                if(Equals(PartiesFiltered, value))return;
                _partiesFiltered = value;
                OnPropertyChanged("PartiesFiltered");
            }
        }

        public bool SearchingAll
        {
            get => _searchingAll;
            set
            {
                if(_searchingAll == value)return;
                _searchingAll = value;
                OnPropertyChanged("SearchingAll");
            }
        }

        public bool ShowRecentMessage
        {
            get => _showRecentMessage;
            set
            {
                if(_showRecentMessage == value)return;
                _showRecentMessage = value;
                OnPropertyChanged("ShowRecentMessage");
            }
        }

        public bool NoParties
        {
            get => _noParties;
            set
            {
                if(_noParties == value)return;
                _noParties = value;
                OnPropertyChanged("NoParties");
            }
        }

        /// <summary>
        /// Set by GetPartyQuery when the list is empty as a query goes out, and cleared when a
        /// matching result arrives. A next-page lookup leaves it unset because the list already has
        /// rows.
        /// </summary>
        public bool IsLookupUpFirstParties
        {
            get => _isLookupUpFirstParties;
            set
            {
                if(_isLookupUpFirstParties == value)return;
                _isLookupUpFirstParties = value;
                OnPropertyChanged("IsLookupUpFirstParties");
            }
        }

        public PartiesListPageModel(AppController app) : base(app)
        {
            PageTitle = "Clients & Contacts";
            FinishedLoading = false;
            PartiesFiltered = new ObservableCollectionFast<PartyListCellModel>();
            // Created here so that _continuation is never null when Show sends its first query.
            _continuation = new ContinuationToken();
        }

        /// <summary>
        /// Configures the ViewModel before its shown
        /// </summary>
        /// <param name="cfg">The configuration for this ViewModel</param>
        public void Configure(Cfg cfg)
        {
            AskedBy = cfg.AskedBy;
            _defaultParty = cfg.DefaultParty;
            
            EmptyListText = "Please enter a search to populate the list";
            
            // Only All and Favourite get a title here. Any other filter, such as Recent, keeps
            // whatever title was set before.
            switch (TypeFilter)
            {
                case FilterOptionsType.All:
                    SearchPartyTitle = "Search All Clients & Contacts";
                    break;
                case FilterOptionsType.Favourite:
                    SearchPartyTitle = "Search VIP Clients & Contacts";
                    break;
            }

            // Example: with TypeFilter Recent and a blank SearchFilter, ShouldShowResults becomes
            // false and no query is sent. With any other filter, or any search text, it is true.
            // The same test is repeated in both filter reactions in Show.
            if (SearchFilter.IsNullOrWhitespace() && TypeFilter == FilterOptionsType.Recent)
            {
                ShouldShowResults = false;
            }
            else
            {
                ShouldShowResults = true;
            }
        }

        /// <summary>
        /// Resets the list and the paging token for a refresh, so results of queries sent earlier
        /// no longer match. The default party goes back at index 0 only when there is no search
        /// text, so later results are appended below it.
        /// </summary>
        private void ClearParties()
        {
            PartiesFiltered.Clear();
            _continuation = new ContinuationToken();

            if (_defaultParty != null && SearchFilter.IsNullOrWhitespace())
            {
                PartiesFiltered.Insert(0, new PartyListCellModel
                {
                    Party = _defaultParty
                });
            }
        }

        /// <summary>
        /// Show this ViewModel
        /// </summary>
        /// <returns>An IDisposable object which, when disposed, will remove this ViewModel from the view</returns>
        public override IDisposable Show()
        {
            // Subscriptions added to this object are torn down together when the returned value is
            // disposed.
            var disp = new CompositeDisposable();

            NewFilterLoad = true;
            
            //Reload the current batch of parties when resuming the app from a suspended state
            if(Xamarin.Forms.Device.OS == Xamarin.Forms.TargetPlatform.Android) this.OnReactionTo<AppResumed>()
                .Do(a => _publish(new RefreshPartyList()))
                .Until(this.OnError)
                .DisposedBy(disp);
            
            // Seeded with a query for the current filters, which also clears the list. Being a
            // BehaviorSubject, it hands this seed, or the latest query, to the subscriber added at
            // the end of Show.
            var partyQuery = new BehaviorSubject<LookupPartyList>(GetPartyQuery())
                .DisposedBy(disp);
            
            //When the type filter changes this refreshes the list with the new type filter
            this.OnReaction(RxRvApp.UIScheduler, p => p.TypeFilter)
                .Select(qry =>
                {
                    // A new type filter restarts paging. The fresh token means results still in
                    // flight for the old filter will be dropped.
                    NewFilterLoad = true;
                    _continuation = new ContinuationToken();
                    SearchingAll = TypeFilter == FilterOptionsType.All;
                    var filter = qry.ValueOf((PartiesListPageModel p) => p.TypeFilter);
                    // These titles replace the ones Configure set. For example, filter Favourite
                    // gives "Search Favourite Parties" and page title "Favourite Parties".
                    SearchPartyTitle = $"Search {filter.ToString()} Parties";
                    PageTitle = "{0} Parties".FormatWith(filter);
                    
                    if (SearchFilter.IsNullOrWhitespace() && TypeFilter == FilterOptionsType.Recent)
                    {
                        ShouldShowResults = false;
                    }
                    else
                    {
                        ShouldShowResults = true;
                    }
                    
                    return GetPartyQuery(SearchFilter, filter);
                })
                .PipeTo(partyQuery)
                .DisposedBy(disp);
            
            //When the search filter changes, refresh the list with a throttle (on the UI scheduler,
            //as the query clears the bound list). 
            this.OnReaction(RxRvApp.UIScheduler, p => p.SearchFilter)
                .Throttle(TimeSpan.FromSeconds(0.5), RxRvApp.UIScheduler)
                .Select(qry =>
                {
                    if (SearchFilter.IsNullOrWhitespace() && TypeFilter == FilterOptionsType.Recent)
                    {
                        ShouldShowResults = false;
                    }
                    else
                    {
                        ShouldShowResults = true;
                    }
                    
                    // Only the value left after the 0.5 s throttle gets here. Typing "a", "ab",
                    // "abc" less than half a second apart yields one query for "abc", starting
                    // from page one with a new token.
                    NewFilterLoad = true;
                    _continuation = new ContinuationToken();
                    var filter = qry.ValueOf((PartiesListPageModel p) => p.SearchFilter);
                    
                    return GetPartyQuery(filter, TypeFilter);
                })
                .PipeTo(partyQuery)
                .DisposedBy(disp);
            
            // This reaction is not throttled, so FinishedLoading drops to false on every
            // keystroke, ahead of the throttled query.
            this.OnReaction(RxRvApp.UIScheduler, p => p.SearchFilter).Select(qry => false)
                .UpdateUIWith(o => FinishedLoading = o)
                .Until(this.OnError).DisposedBy(disp);

            //Show more parties is a command that publishes a request for the next page
            MorePartiesCommand = _publish.OnExecute(new ShowNextPage());
            
            // Handles the RefreshPartyList events that RefreshPartiesCommand and the Android
            // resume handler publish.
            this.OnReaction<IEvent>().OfType<RefreshPartyList>()
                .Do(a => OnVerbose("Refreshing"))
                .Select(a =>
                {
                    ClearParties();
                    // Only the search text is passed, so the current TypeFilter is kept by
                    // GetPartyQuery; the list ClearParties left is not cleared again.
                    return GetPartyQuery(SearchFilter, shouldClear: false);
                })
                .PipeTo(partyQuery).DisposedBy(disp);

            RefreshPartiesCommand = _publish.OnExecute(o => new RefreshPartyList());

            // The command parameter must be a PartyListCellModel. The chosen party is published as
            // a PartySelected directed, through For, at the AskedBy source from Cfg.
            SelectPartyCommand = _publish.OnExecute(m => new PartySelected(((PartyListCellModel)m).Party).For(AskedBy));
            
            this.OnReactionTo<PartyListCategoryChanged>(RxRvApp.UIScheduler)
                .Do(changed =>
                {
                    // Assigning TypeFilter feeds the TypeFilter reaction above, which restarts
                    // paging and queries the new category. A category equal to the current one
                    // changes nothing, because the setter ignores equal values.
                    TypeFilter = changed.Filter;
                })
                .Until(this.OnError).DisposedBy(this);

            // Asks for the next page only while the token reports more records. The token is
            // advanced first, and shouldClear is false, so the new page is appended to the rows
            // already shown and the same token instance is sent with the query.
            void GetNextPage()
            {
                if (_continuation.HasMore)
                {
                    _continuation.Continue();
                    partyQuery.OnNext(GetPartyQuery(SearchFilter, TypeFilter, false));
                }
            }

            this.OnReactionTo<ShowNextPage>(RxRvApp.UIScheduler)
                .Do(next =>
                {
                    // GetNextPage runs on the current thread's trampoline scheduler from inside
                    // this UI-scheduler handler.
                    CurrentThreadScheduler.Instance.Run(GetNextPage);
                })
                .Until(this.OnError).DisposedBy(disp);
            
            // Results of other query kinds on the shared party subscription are filtered out here.
            _app.Party.PartySubscription
                .Where(s => s is PartyListQuery)
                .UpdateUIWith(s =>
                {
                    // A result whose QueryId differs from the current continuation token belongs
                    // to a superseded query; it is dropped, leaving the list and the token of the
                    // current query alone.
                    if (s.QueryId != _continuation.TokenID)
                    {
                        return;
                    }

                    var pq = s as PartyListQuery;

                    // The reported RecordCount is stored before HasMore is read, so HasMoreParties
                    // reflects the count carried by this result.
                    _continuation.TotalCount = pq.PartySummaryList.RecordCount;
                    HasMoreParties = _continuation.HasMore;
                    // Rows are always appended, never replaced. A fresh filter has already emptied
                    // the list in GetPartyQuery, while a next page or a refresh adds to what is
                    // there.
                    PartiesFiltered.AddRange(pq.PartySummaryList.Parties.Select(CreatePartyItemFrom));
                    NewFilterLoad = false;
                    IsLoading = false;
                    IsLookupUpFirstParties = false;
                    // True only when the result brought no rows and the list had none before, for
                    // example an empty search result with no default party pinned.
                    NoParties = PartiesFiltered?.Count == 0;

                    // Recomputed for every accepted result. It is true only for the Recent filter
                    // with blank search text.
                    ShowRecentMessage = TypeFilter == FilterOptionsType.Recent && SearchFilter.IsNullOrWhitespace();
                })
                .Until(this.OnError).DisposedBy(disp);
            
            // When the lookup changes run the lookup query; subscribed last, so the result handler
            // above is listening before the first query goes out.
            partyQuery.Subscribe(s =>
            {
                // While ShouldShowResults is false the query is dropped, not queued. A later
                // filter change produces a new one.
                if (ShouldShowResults)
                {
                    // The shared continuation token travels with every query, so a filter change
                    // that replaces it also changes which result ids are accepted by the
                    // subscription above.
                    _app.Party.GetPartyList(s, _continuation);
                }
            }).DisposedBy(disp);

            return disp;
        }

        /// <summary>
        /// Creates the party model to be displayed in the list
        /// </summary>
        /// <param name="m">The GraphQL object created upon download</param>
        /// <returns>The list item to be displayed in the list</returns>
        private PartyListCellModel CreatePartyItemFrom(PartySummary m)
        {
            // Wraps each summary as it is, with no other cell state set.
            return new PartyListCellModel
            {
                Party = m
            };
        }

        /// <summary>
        /// Generates a query used to query for parties
        /// </summary>
        private LookupPartyList GetPartyQuery(string filter = null, FilterOptionsType? options = null, bool shouldClear = true)
        {
            // Callers pass false to keep rows. Paging keeps earlier pages, and a refresh keeps the
            // default party that ClearParties inserted.
            if (shouldClear)
            {
                PartiesFiltered.Clear();
            }

            // Counted after the optional clear. A fresh query therefore starts with NoParties
            // true, while a next-page query finds rows and leaves IsLookupUpFirstParties as it
            // was.
            NoParties = PartiesFiltered?.Count == 0;
            
            if (NoParties)
            {
                IsLookupUpFirstParties = true;
            }
            
            OnVerbose("Got new filter: {0}, options: {1}", filter, TypeFilter);
            // A null options keeps the current TypeFilter, so the no-argument seed call yields
            // LookupPartyList(null, current filter). The setter ignores an equal value, so the
            // TypeFilter reaction, which passes the value it just saw, does not fire itself again.
            TypeFilter = options ?? TypeFilter;
            return new LookupPartyList(filter, TypeFilter);
        }

        /// <summary>
        /// Passed to Configure. DefaultParty is pinned at the top of the list on refresh when there
        /// is no search text, and AskedBy is the source that PartySelected events are directed to.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public PartySummary DefaultParty { get; set; }
            public RxnSource AskedBy { get; set; }
        }
        
        /// <summary>
        /// Published by SelectPartyCommand. Party is fixed by the constructor, while InReplyTo has
        /// a public setter.
        /// </summary>
        public class PartySelected : IUserAction, IRxnResponse
        {

            public PartySummary Party { get; private set; }

            public string InReplyTo { get; set; }

            public PartySelected(PartySummary party)
            {
                Party = party;
            }
        }

        /// <summary>
        /// Published to change the list's category and handled in Show by assigning Filter to
        /// TypeFilter. The parameterless constructor leaves Filter at the enum's default value.
        /// </summary>
        public class PartyListCategoryChanged : IUserAction
        {
            /// <summary>
            /// The filter which the list should be filtered by when loading
            /// </summary>
            public FilterOptionsType Filter { get; private set; }
            
            public PartyListCategoryChanged(FilterOptionsType filter)
            {
                Filter = filter;
            }

            public PartyListCategoryChanged()
            {
            }
        }
        
        /// <summary>
        /// Marker events with no data. ShowNextPage triggers GetNextPage in Show, and
        /// RefreshPartyList triggers ClearParties followed by a query that keeps the re-pinned
        /// default party.
        /// </summary>
        public class ShowNextPage : IUserAction{}
        public class RefreshPartyList : IUserAction{}
    }
}
