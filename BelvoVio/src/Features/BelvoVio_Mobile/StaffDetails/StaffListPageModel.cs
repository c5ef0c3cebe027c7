/*
 * Drives a staff list page that loads staff in pages, groups them by the first letter of the last
 * name, and publishes the staff member the user picks. Each Show feeds one BehaviorSubject of
 * LookupStaffList queries from three sources besides its seeded first query: throttled filter
 * changes, refresh events and next-page requests. Every query goes to _app.Party.GetStaffList
 * together with the shared _continuation token. Results arrive separately on PartySubscription,
 * are matched to that token by QueryId, and are merged into StaffFiltered. Every subscription made
 * in Show goes into one CompositeDisposable that Show returns, so disposing it stops them all
 * together.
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
using BelvoVio.Component;
using BelvoVio.Controls.Grouping;
using static BelvoVio.Features.Composition.EventPublishingOsBridge;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile.StaffDetails.StaffList;
using BelvoVio.Features.Parties.PartiesList;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.BelvoVio.Domain;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.StaffDetails
{
	public class StaffListPageModel : RxnViewModel, IViewModelWithCfg<StaffListPageModel.Cfg>, IRxnQuestion
    {
        /// <summary>
        /// Like the other properties here, the setter returns early when the value is unchanged, so
        /// OnPropertyChanged fires only on a real change.
        /// </summary>
        public StaffListCellModel SelectedStaff
        {
            get
            {
                return _selectedStaff;
            }
            set
            {
                if (Equals(_selectedStaff, value))
                    return;
                _selectedStaff = value;
                OnPropertyChanged(nameof(SelectedStaff));
            }
        }

        private StaffListCellModel _selectedStaff;

        public string SearchStaffTitle
        {
            get
            {
                return _searchStaffTitle;
            }
            private set
            {
                if (string.Equals(_searchStaffTitle, value, StringComparison.Ordinal))
                    return;
                _searchStaffTitle = value;
                OnPropertyChanged(nameof(SearchStaffTitle));
            }

        }
        private string _searchStaffTitle;

        /// <summary>
        /// Bound to the search box; each change feeds the throttled query pipeline built in Show
        /// and clears FinishedLoading at once.
        /// </summary>
        public string SearchFilter
        {
            get
            {
                return _searchFilter;
            }
            set
            {
                if (string.Equals(_searchFilter, value, StringComparison.Ordinal))
                    return;
                _searchFilter = value;
                OnPropertyChanged(nameof(SearchFilter));
            }

        }
        private string _searchFilter;

        public string EmptyListText
        {
            get
            {
                return _emptyListText;
            }
            set
            {
                if (string.Equals(_emptyListText, value, StringComparison.Ordinal))
                    return;
                _emptyListText = value;
                OnPropertyChanged(nameof(EmptyListText));
            }

        }
        private string _emptyListText;

        /// <summary>
        /// Mirrors _continuation.HasMore after each accepted result page; only this class sets it.
        /// </summary>
        public bool HasMoreStaff
        {
            get
            {
                return _hasMoreStaff;
            }
            private set
            {
                if (_hasMoreStaff == value)
                    return;
                _hasMoreStaff = value;
                OnPropertyChanged(nameof(HasMoreStaff));
            }

        }
        private bool _hasMoreStaff;

        public bool IsLookingUpStaff
        {
            get
            {
                return _isLookingUpStaff;
            }
            set
            {
                if (_isLookingUpStaff == value)
                    return;
                _isLookingUpStaff = value;
                OnPropertyChanged(nameof(IsLookingUpStaff));
            }
        }
        private bool _isLookingUpStaff;

        public bool FinishedLoading
        {
            get
            {
                return _finishedLoading;
            }
            set
            {
                if (_finishedLoading == value)
                    return;
                _finishedLoading = value;
                OnPropertyChanged(nameof(FinishedLoading));
            }
        }
        private bool _finishedLoading;

        /// <summary>
        /// Set true when Show starts and on each new filter, and set back to false once a matching
        /// result page has been merged.
        /// </summary>
        public bool NewFilterLoad
        {
            get
            {
                return _newFilterLoad;
            }
            set
            {
                if (_newFilterLoad == value)
                    return;
                _newFilterLoad = value;
                OnPropertyChanged(nameof(NewFilterLoad));
            }
        }
        private bool _newFilterLoad;

        /// <summary>
        /// Passed to For when building the StaffSelected response, so the selection is tagged with
        /// the asker it answers.
        /// </summary>
        public RxnSource AskedBy
        {
            get
            {
                return _askedBy;
            }
            set
            {
                if (Equals(_askedBy, value))
                    return;
                _askedBy = value;
                OnPropertyChanged(nameof(AskedBy));
            }
        }
        private RxnSource _askedBy;

        public ICommand MoreStaffCommand
        {
            get
            {
                return _moreStaffCommand;
            }
            private set
            {
                if (Equals(_moreStaffCommand, value))
                    return;
                _moreStaffCommand = value;
                OnPropertyChanged(nameof(MoreStaffCommand));
            }
        }

        private ICommand _moreStaffCommand;

        public ICommand SelectStaffCommand
        {
            get
            {
                return _selectStaffCommand;
            }
            private set
            {
                if (Equals(_selectStaffCommand, value))
                    return;
                _selectStaffCommand = value;
                OnPropertyChanged(nameof(SelectStaffCommand));
            }
        }

        private ICommand _selectStaffCommand;

        public ICommand RefreshStaffCommand
        {
            get
            {
                return _refreshStaffCommand;
            }
            private set
            {
                if (Equals(_refreshStaffCommand, value))
                return;
                _refreshStaffCommand = value;
                OnPropertyChanged(nameof(RefreshStaffCommand));
            }
        }

        private ICommand _refreshStaffCommand;

        public ICommand CreateTimeslipCommand
        {
            get
            {
                return _createTimeslipCommand;
            }
            private set
            {
                if (Equals(_createTimeslipCommand, value))
                    return;
                _createTimeslipCommand = value;
                OnPropertyChanged(nameof(CreateTimeslipCommand));
            }
        }
        private ICommand _createTimeslipCommand;

        /// <summary>
        /// Groups keyed by an upper-case initial, or "?" for a blank last name, each holding that
        /// letter's staff in arrival order.
        /// </summary>
        public ObservableCollectionFast<Grouping<string, StaffListCellModel>> StaffFiltered
        {
            get
            {
                return _staffFiltered;
            }
            private set
            {
                if (Equals(_staffFiltered, value))
                    return;
                _staffFiltered = value;
                OnPropertyChanged(nameof(StaffFiltered));
            }
        }
        private ObservableCollectionFast<Grouping<string, StaffListCellModel>> _staffFiltered;

        public bool SearchingAll
        {
            get
            {
                return _searchingAll;
            }
            set
            {
                if (_searchingAll == value)
                    return;
                _searchingAll = value;
                OnPropertyChanged(nameof(SearchingAll));
            }
        }
        private bool _searchingAll;

        public bool ShowRecentMessage
        {
            get
            {
                return _showRecentMessage;
            }
            set
            {
                if (_showRecentMessage == value)
                    return;
                _showRecentMessage = value;
                OnPropertyChanged(nameof(ShowRecentMessage));
            }
        }
        private bool _showRecentMessage;

        public bool NoParties
        {
            get
            {
                return _noParties;
            }
            set
            {
                if (_noParties == value)
                    return;
                _noParties = value;
                OnPropertyChanged(nameof(NoParties));
            }
        }

        private bool _noParties;

        /// <summary>
        /// Cleared when the first matching result page arrives; nothing in this class sets it to
        /// true.
        /// </summary>
        public bool IsLookupUpFirstStaff
        {
            get
            {
                return _isLookupUpFirstStaff;
            }
            set
            {
                if (_isLookupUpFirstStaff == value)
                    return;
                _isLookupUpFirstStaff = value;
                OnPropertyChanged(nameof(IsLookupUpFirstStaff));
            }
        }
        private bool _isLookupUpFirstStaff;

        /// <summary>
        /// Paging state shared by every query and result. It is replaced on each new filter or
        /// refresh, and its TokenID is what incoming results are matched against.
        /// </summary>
        private ContinuationToken _continuation;

        public StaffListPageModel(AppController app, INavigationService<IRxnPageModel> nav)
			: base(app, nav)
        {
            PageTitle = "Staff";
            FinishedLoading = false;

            StaffFiltered = new ObservableCollectionFast<Grouping<string, StaffListCellModel>>();
            // Gives the token a valid starting state, so the token and list exist before Show
            // runs.
            _continuation = new ContinuationToken();
        }

        public override void Wake()
        {

        }

        public void Configure(StaffListPageModel.Cfg cfg)
        {
            // Only the title is set; the page takes no other settings from cfg.
            SearchStaffTitle = "Search  Staff";

        }

        /// <summary>
        /// Empties the list and starts a fresh token together, so the next query begins again at
        /// the first page instead of continuing the old paging.
        /// </summary>
        private void ClearStaff() 
        {
            StaffFiltered.Clear();
            _continuation = new ContinuationToken();
        }

        public override IDisposable Show()
        {
            var disposables = new CompositeDisposable();

            // Pushes the timeslip page with validation-warning toasts turned off.
            CreateTimeslipCommand = _publish.OnExecute<NavigationAction>(o => _nav.Push<TimeslipPageModel, TimeslipPageModel.Cfg>(new TimeslipPageModel.Cfg
            {
                ShouldToastValidationWarning  = false,
            }));

            NewFilterLoad = true;

            // On Android only, resuming the app publishes RefreshStaffList, which the refresh
            // reaction below turns into a cleared list and a new query.
            if (Device.OS == TargetPlatform.Android)
            {
                this.OnReactionTo<AppResumed>()
                    .Do(_ => _publish(new RefreshStaffList()))
                    .Until(OnError)
                    .DisposedBy(disposables);
            }

            // Holds the current query. BehaviorSubject seeds it with an unfiltered query, so the
            // first page is requested as soon as the subscription below attaches; each Show starts
            // again from an empty list, so a page shown again is not added twice.
            ClearStaff();
            var staffQuery = new BehaviorSubject<LookupStaffList>(GetStaffQuery())
                .DisposedBy(disposables);

            // Typing is throttled by half a second, so only the last value in a burst builds a
            // query. Each new filter resets the continuation and empties the list before the query
            // is pushed, so pages from the old filter never mix with the new one. The throttle
            // runs on the UI scheduler, as the list it empties is bound to the view.
            this.OnReaction(RxRvApp.UIScheduler, p => p.SearchFilter)
                .Throttle(TimeSpan.FromSeconds(0.5), RxRvApp.UIScheduler)
                   .Select(qry => 
                   { 
                       NewFilterLoad = true;
                       _continuation = new ContinuationToken();
                       // The value comes from the reaction itself rather than from the
                       // SearchFilter property.
                       var filter = qry.ValueOf<PartiesListPageModel, string>(p => p.SearchFilter);
                       StaffFiltered.Clear();
                       return GetStaffQuery(filter);
                   })
                .PipeTo(staffQuery)
                .DisposedBy(disposables);

            // Not throttled, so FinishedLoading turns false on every keystroke, even before the
            // throttled query is built.
            this.OnReaction(RxRvApp.UIScheduler, p => p.SearchFilter)
                .Select(_ => false)
                .UpdateUIWith(o => FinishedLoading = o)
                .Until(OnError)
                .DisposedBy(disposables);


            // Publishes ShowNextPage, which the reaction below turns into a next-page query when
            // the token still has more.
            MoreStaffCommand = _publish.OnExecute(new ShowNextPage());

            // Refreshing keeps the current SearchFilter but discards loaded pages. For example,
            // with filter "sm" and two pages shown, the list empties and the first "sm" page is
            // requested again.
            this.OnReaction<IEvent>()
                .OfType<RefreshStaffList>()
                .Do(_ => OnVerbose("Refreshing"))
                .Select(_ =>
                {
                    ClearStaff();
                    return GetStaffQuery(SearchFilter);
                })
                .PipeTo(staffQuery).DisposedBy(disposables);

            RefreshStaffCommand = _publish.OnExecute<RefreshStaffList>(_ => new RefreshStaffList());

           
            // The command parameter is cast to StaffListCellModel, so any other parameter type
            // throws InvalidCastException.
            this.SelectStaffCommand = _publish.OnExecute<StaffSelected>(m => new StaffSelected(((StaffListCellModel)m).StaffMember).For<StaffSelected>(AskedBy));

            this.OnReactionTo<ShowNextPage>(RxRvApp.UIScheduler)
                .Do(next =>
                    RxnExtensions.Run(CurrentThreadScheduler.Instance, () =>
                    {
                        // With no more pages, the request is dropped and nothing is queried.
                        // Otherwise Continue moves the token forward before the query is pushed,
                        // so GetStaffList sees the next page.
                        if (_continuation.HasMore)
                        {
                            _continuation.Continue();
                            staffQuery.OnNext(GetStaffQuery(SearchFilter));
                        }
                    }))
                .Until(OnError)
                .DisposedBy(disposables);

            // Other PartySubscription results are ignored here; only StaffListQuery results reach
            // the list.
            _app.Party.PartySubscription.Where(s => s as StaffListQuery != null)
                .UpdateUIWith(s =>
                {
                    // A result whose QueryId is not the current token's TokenID belongs to an
                    // earlier query, for example one sent before the filter changed. It is
                    // dropped, leaving the list and the current query's token alone.
                    if (s.QueryId != _continuation.TokenID) 
                    {
                        return;
                    }

                    var clientListQuery = s as StaffListQuery;
                    // RecordCount is the server total. HasMore, and hence HasMoreStaff and further
                    // next-page requests, depends on it.
                    _continuation.TotalCount = clientListQuery.StaffSummaryList.RecordCount;
                    HasMoreStaff = _continuation.HasMore;

                    var tempList = new List<StaffListCellModel>();
                    tempList.AddRange(clientListQuery.StaffSummaryList.Staff.Select(CreateStaffItemFrom));
                    // The page is sorted by last name and grouped by initial, then merged: an
                    // initial already in StaffFiltered gets the new staff appended at its end, and
                    // a new initial becomes a new group at the end of the list. For example, with
                    // groups A and B shown, a page holding B and C names adds to B and appends C
                    // after B.
                    tempList.OrderBy(staff => staff.StaffMember.LastName).GroupBy(staff => SortByInitial(staff.StaffMember.LastName)).Select(staff => new Grouping<string, StaffListCellModel>( staff.Key, staff)).ForEach(grouping =>
                    {
                        var currentGroup = StaffFiltered.FirstOrDefault(g => g.Key == grouping.Key);
                        if (currentGroup != null)
                        {
                            foreach (var nextStaff in grouping.ToList())
                            {
                                currentGroup.Add(nextStaff);
                            }
                        }
                        else 
                        {
                            StaffFiltered.Add(grouping);    
                        }

                    });
                    
                    NewFilterLoad = false;
                    // Loading indicators clear only when a result for the current token is merged;
                    // dropped stale results leave them as they were.
                    IsLoading = false;
                    IsLookupUpFirstStaff = false;
                    // Checked after merging, so it is true only when the whole list is still
                    // empty, not merely when this page is.
                    NoParties = StaffFiltered?.Count == 0;
                })
			.Until(OnError)
            .DisposedBy(disposables);

            // Every query pushed into staffQuery, whether a new filter, a refresh or a next page,
            // goes to GetStaffList with the shared continuation. Results come back through
            // PartySubscription, not from this call, so this is subscribed
            // after the result handler above.
            staffQuery.Subscribe(s => _app.Party.GetStaffList(s, _continuation))
                .DisposedBy(disposables);

            return disposables;
        }

        /// <summary>
        /// Returns the first character upper-cased, or "?" for null, empty or whitespace-only
        /// names. For example, "smith" gives "S" and "  " gives "?".
        /// </summary>
        public string SortByInitial(string value)
        {
            return !string.IsNullOrWhiteSpace(value) ? value.Substring(0, 1).ToUpper() : "?";
        }

        StaffListCellModel CreateStaffItemFrom(StaffSummary m) => new StaffListCellModel
        {
            StaffMember = m,
        };
        

        /// <summary>
        /// A null filter, the default, builds the unfiltered query used to seed each Show. The
        /// filter is logged before the query is built.
        /// </summary>
        LookupStaffList GetStaffQuery(string filter = null)
        {
            OnVerbose("Got new filter: {0}", filter);
            return new LookupStaffList(filter);
        }
   
		/// <summary>
		/// Response published when a staff member is chosen; it carries the chosen StaffSummary,
		/// and its InReplyTo can be set after construction.
		/// </summary>
		public class StaffSelected : IUserAction, IRxnResponse
		{
            public StaffSummary Staff{ get; private set; }
			public string InReplyTo { get; set; }
			public StaffSelected(StaffSummary matter)
			{
                Staff = matter;
			}
		}

        /// <summary>
        /// Marker event published by MoreStaffCommand and handled in Show to request the next page.
        /// </summary>
        public class ShowNextPage : IUserAction
        {
            
        }

        /// <summary>
        /// Marker event published by RefreshStaffCommand or on Android resume; handling it clears
        /// the list and queries again.
        /// </summary>
        public class RefreshStaffList : IUserAction
        {
            
        }

        /// <summary>
        /// Configuration type taken by Configure; it adds no members of its own.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            
        }
    }
}
