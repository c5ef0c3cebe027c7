/*
 * Drives a matter's documents tab: it lists the matter's documents with search and type filters,
 * pages through them with infinite scroll, and opens a chosen document, after which it can offer a
 * prefilled timeslip. Configure creates the lists, the NextItems subject and the DocumentsFiltered
 * scroll collection, and WillAppear later subscribes to the matter query results that fill them,
 * so Configure has to run first. Paging state lives in one ContinuationToken that WillAppear, both
 * filter reactions and the ShowNextPage reaction share. Opening a document takes two steps: the
 * select command requests a URL, and a separate reaction opens that URL when the
 * MatterDocumentUrlQuery result arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Component;
using BelvoVio.Controls;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Apps;
using BelvoVio.Features.InfiniteScroll;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Timesheet;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.Azure.Mobile.Analytics;
using Browser = Xamarin.Essentials.Browser;

namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public class MatterDocumentsPageModel : RxnViewModel, IViewModelWithCfg<MatterDetailsCfg>
    {

        /// <summary>
        /// Empty action; it carries no data, so its type alone is its message.
        /// </summary>
        public class RefreshDocumentList : IAction
        {
        }

        /// <summary>
        /// Published by DocumentsFiltered before it loads more; the ShowNextPage reaction in
        /// WillAppear then advances the token and requests the next page.
        /// </summary>
        public class ShowNextPage : IAction, IUserAction
        {
        }

        private IOpenApps _appOpener;

        public IOpenApps AppOpener
        {
            get => _appOpener;
            set
            {
                if (Equals(_appOpener, value)) return;
                _appOpener = value;
                OnPropertyChanged();
            }
        }

        public MatterDocumentsPageModel(AppController app, INavigationService<IRxnPageModel> nav,
            IOpenApps appOpener) : base(app, nav)
        {
            // The filter list starts with only "All" until document types arrive;
            // GetDocumentTypeString turns "All" into an empty type so that no type filter is sent.
            DocumentTypeFilterList = new string[] {"All"};
            DocumentTypeFilter = "All";
            PageTitle = "Documents";
            AppOpener = appOpener;
        }

        public void Configure(MatterDetailsCfg cfg)
        {
            // The id comes from the summary; WillAppear subscribes to document and type results
            // only when it is non-zero.
            MatterId = cfg.MatterSummary.Id;
            MatterSummary = cfg.MatterSummary;
            MatterDocuments = new List<MatterDocument>();
            Documents = new ObservableCollectionFast<DocumentCellModel>();
            IsLoading = true;
            // Seeded with an empty list so the subject always has a current value; GetNextItems
            // skips that value and waits for the next one.
            NextItems = new BehaviorSubject<IEnumerable<DocumentCellModel>>(new List<DocumentCellModel>());
            // These callbacks read _continuation, which only WillAppear assigns, so the scroll
            // collection depends on WillAppear having run. The before-load step publishes the
            // request, and the load step awaits the page the documents handler pushes into
            // NextItems.
            DocumentsFiltered = new InfiniteScrollCollection<DocumentCellModel>
            {
                OnCanLoadMore = () => _continuation.HasMore,
                OnBeforeLoadMore = () => _publish(new ShowNextPage()),
                OnLoadMore = async () => await GetNextItems()
            };
            DocumentsFiltered.SetLoadSubscription(NextItems);
        }

        private MatterSummary _matterSummary;

        public MatterSummary MatterSummary
        {
            get => _matterSummary;
            set
            {
                if (Equals(_matterSummary, value)) return;
                _matterSummary = value;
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

        private bool _noDocuments;

        public bool NoDocuments
        {
            get => _noDocuments;
            set
            {
                if (_noDocuments == value) return;
                _noDocuments = value;
                OnPropertyChanged();
            }
        }
        
        private List<MatterDocument> _matterDocuments;

        public List<MatterDocument> MatterDocuments
        {
            get => _matterDocuments;
            set
            {
                if (Equals(MatterDocuments, value)) return;
                _matterDocuments = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollectionFast<DocumentCellModel> _documents;

        public ObservableCollectionFast<DocumentCellModel> Documents
        {
            get => _documents;
            set
            {
                if (Equals(Documents, value)) return;
                _documents = value;
                OnPropertyChanged();
            }
        }

        private InfiniteScrollCollection<DocumentCellModel> _documentsFiltered;

        public InfiniteScrollCollection<DocumentCellModel> DocumentsFiltered
        {
            get => _documentsFiltered;
            set
            {
                if (Equals(DocumentsFiltered, value)) return;
                _documentsFiltered = value;
                OnPropertyChanged();
            }
        }
        
        private BehaviorSubject<IEnumerable<DocumentCellModel>> _nextItems;

        private BehaviorSubject<IEnumerable<DocumentCellModel>> NextItems
        {
            get => _nextItems;
            set
            {
                if (Equals(NextItems, value)) return;
                _nextItems = value;
                OnPropertyChanged();
            }
        }

        private ContinuationToken _continuationToken;

        /// <summary>
        /// Shared paging state: the documents handler sets its TotalCount, paging calls Continue,
        /// and WillAppear and each filter change replace it to restart from the first page.
        /// </summary>
        public ContinuationToken _continuation
        {
            get => _continuationToken;
            set
            {
                if (Equals(_continuationToken, value)) return;
                _continuationToken = value;
                OnPropertyChanged();
            }
        }
        
        private string[] _documentTypeFilterList;

        public string[] DocumentTypeFilterList
        {
            get => _documentTypeFilterList;
            set
            {
                if (Equals(DocumentTypeFilterList, value)) return;
                _documentTypeFilterList = value;
                OnPropertyChanged();
            }
        }
        
        private string _documentTypeFilter;

        public string DocumentTypeFilter
        {
            get => _documentTypeFilter;
            set
            {
                // The comparison ignores case, so changing only letter case (for example "Lease"
                // to "lease") raises no PropertyChanged.
                if (string.Equals(_documentTypeFilter, value, StringComparison.OrdinalIgnoreCase)) return;
                _documentTypeFilter = value;
                OnPropertyChanged();
            }
        }

        private string _searchFilter;

        public string SearchFilter
        {
            get => _searchFilter;
            set
            {
                // Same case-insensitive check as the type filter, so a case-only edit of the
                // search text raises no change.
                if (string.Equals(_searchFilter, value, StringComparison.OrdinalIgnoreCase)) return;
                _searchFilter = value;
                OnPropertyChanged();
            }
        }

        private ICommand _documentSelectedCommand;

        public ICommand DocumentSelectedCommand
        {
            get => _documentSelectedCommand;
            set
            {
                if (Equals(_documentSelectedCommand, value)) return;
                _documentSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        private string _currDocName;

        public string CurrDocName
        {
            get => _currDocName;
            set
            {
                if (string.Equals(_currDocName, value, StringComparison.OrdinalIgnoreCase)) return;
                _currDocName = value;
                OnPropertyChanged();
            }
        }
        
        private Action<TimeSpan?> _docTimerAction;

        public Action<TimeSpan?> DocTimerAction
        {
            get => _docTimerAction;
            set
            {
                if (Equals(DocTimerAction, value)) return;
                _docTimerAction = value;
                OnPropertyChanged();
            }
        }

        private Action _finishLoadingDocument;

        public Action FinishLoadingDocumentAction
        {
            get => _finishLoadingDocument;
            set
            {
                if (Equals(_finishLoadingDocument, value)) return;
                _finishLoadingDocument = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Set together with LookingAtDoc on iOS when a document URL is opened.
        /// </summary>
        private DateTime _docStartTime;

        public DateTime DocStartTime
        {
            get => _docStartTime;
            set
            {
                if (DateTime.Equals(_docStartTime, value)) return;
                _docStartTime = value;
                OnPropertyChanged();
            }
        }

        private bool _lookingAtDoc;

        /// <summary>
        /// Set true when a document opens on iOS and set false again by DocTimerAction after it
        /// pushes the timeslip page.
        /// </summary>
        public bool LookingAtDoc
        {
            get => _lookingAtDoc;
            set
            {
                if (_lookingAtDoc == value) return;
                _lookingAtDoc = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Publishes a navigation event naming this model and records an analytics event with the
        /// user's tenant.
        /// </summary>
        public void SwapToTab()
        {
            _publish(new NavigationEvent() {ToPage = nameof(MatterDocumentsPageModel)});
            Analytics.TrackEvent("View Matter Documents", new Dictionary<string, string>()
            {
                {"Tenant", _app.User.TenantId}
            });
        }

        public override void WillAppear()
        {
            // Each appearance gets a fresh token, so paging always restarts from the first page.
            IsLoading = true;
            _continuation = new ContinuationToken();
            
            // A null parameter returns a push of DocumentPageModel. Otherwise the command only
            // asks for the document URL, passing true as the last argument when the document type
            // is "msg". It stores the title for the opener and the timeslip notes, shows the
            // loading overlay and returns no navigation; the URL reaction below finishes the job.
            DocumentSelectedCommand = _publish.OnExecute<NavigationAction>(document =>
            {
                Analytics.TrackEvent("Open Document", new Dictionary<string, string>()
                {
                    {"Tenant", _app.User.TenantId},
                    {"Source", "MatterSummary"}
                });
                if (document == null)
                {
                    return _nav.Push<DocumentPageModel>(false);
                }
                
                var doc = document as DocumentCellModel;
                _app.Matter.GetDocumentUrl(MatterId, doc.Document.DocumentId, doc.Document.Type == "msg");
                CurrDocName = doc.DocTitle;

                _publish(new ToggleIsLoading("Retrieving Document"));
                return null;
            });

            FinishLoadingDocumentAction = () =>
            {
                _publish(new ToggleOffLoading());
            };
            
            // Called with the duration the opener reports. Connect builds return at once, which
            // also leaves LookingAtDoc unchanged. Otherwise it pushes a create-mode timeslip for
            // today with the worked time set to the duration, or zero when it is null, and notes
            // such as "Viewing Document Lease.pdf".
            DocTimerAction = (duration) =>
            {
                if (AppConst.AppVersion.IsConnect()) return;
                var timeslip = new TimeslipSummary() { ItemDate = DateTime.Today, TimeWorked = duration ?? TimeSpan.Zero };
                
                var timeCfg = timeslip.AssociateMatter(MatterSummary);

                _publish(_nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(
                    new TimeslipSimplePageModel.SimpleCfg()
                    {
                        StartDate = DateTime.Today, ShouldToastValidationWarning = false,
                        CanEditMatter = true, IsCreateMode = true, Duration = duration, Matter = MatterSummary,
                        Notes = "Viewing Document " + CurrDocName,
                        Timeslip = timeCfg
                    }));
                LookingAtDoc = false;
            };
            
            // Handles each document URL result: the overlay is hidden first, then the URL is
            // opened according to platform and build.
            _app.Matter.MatterSubscription.Where(s => s is MatterDocumentUrlQuery).UpdateUIWith(s =>
            {
                _publish(new ToggleOffLoading());

                var url = (s as MatterDocumentUrlQuery).Matter?.DocumentUrl;

                try
                {
                    // On iOS the opener's result is discarded and no timeslip is offered from
                    // here; instead the start time and LookingAtDoc record that a document is
                    // open.
                    if (Device.OS == TargetPlatform.iOS)
                    { 
                        DocStartTime = DateTime.Now;
                        LookingAtDoc = true;
                        if (AppConst.AppVersion.IsConnect())
                        {
                            Browser.OpenAsync(new Uri(url));
                        }
                        else
                        {
                            AppOpener.Open(new Uri(url), CurrDocName).Subscribe(_ => { });
                        }
                    }
                    else
                    {
                        // On other platforms every value the opener emits goes to DocTimerAction,
                        // so each reported duration offers a timeslip.
                        AppOpener.Open(new Uri(url), CurrDocName).Subscribe(DocTimerAction);
                        FinishLoadingDocumentAction();
                    }
                }
                catch (Exception)
                {
                    // Reached when building the Uri throws, for example on a null or malformed
                    // URL; the overlay is hidden again in case it is showing.
                    _publish(new UserError("Unable to open this document"));
                    _publish(new ToggleOffLoading());
                }
            }).Until(OnError).DisposedBy(OnHide);

            if (MatterId != 0)
            {
                _app.Matter.MatterSubscription.Where(s => s is MatterDocumentTypeQuery).UpdateUIWith(m =>
                {
                    var docs = (m as MatterDocumentTypeQuery);
                    // The list is replaced with the returned type names, so the initial "All"
                    // entry remains only if the result contains it.
                    DocumentTypeFilterList = docs.DocumentTypes.DocumentType.Select(s => s.Type).ToArray();
                }).Until(OnError).DisposedBy(OnHide);

                // Rebuilds the current page from each document result. Pushing it into NextItems
                // completes a pending GetNextItems call. DocumentsFiltered is filled directly only
                // when it is empty, as after a filter change or on first load; later pages reach
                // it through the infinite-scroll load path instead.
                _app.Matter.MatterSubscription.Where(s => s is MatterDocumentQuery).UpdateUIWith(m =>
                {
                    var docs = (m as MatterDocumentQuery);

                    // A result without documents is ignored, so IsLoading and NoDocuments keep
                    // their previous values.
                    if (docs?.Matter?.Documents == null)
                        return;

                    MatterDocuments = docs.Matter.Documents.Documents.ToList();
                    Documents = new ObservableCollectionFast<DocumentCellModel>();
                    _continuation.TotalCount = docs.Matter.Documents.RecordCount;

                    if (MatterDocuments != null)
                    {
                        // Filtered locally as well as on the query, and shown newest first by
                        // creation date.
                        Documents.AddRange(
                            MatterDocuments
                                .Where(d => ShouldShowFiltered(d, SearchFilter, GetDocumentTypeString(DocumentTypeFilter)))
                                .OrderByDescending(d => d.CreationDate)
                                .Select(d => new DocumentCellModel(d))
                        );
                    }
                    NextItems.OnNext(Documents);
                    if (DocumentsFiltered.Count == 0)
                    {
                        DocumentsFiltered.AddRange(Documents);
                    }
                    
                    // Reflects only the page just received, not everything already in
                    // DocumentsFiltered.
                    NoDocuments = Documents.Count == 0;
                    IsLoading = false;
                }).Until(OnError).DisposedBy(OnHide);

                // Requests the type list that the handler above uses to replace
                // DocumentTypeFilterList.
                _app.Matter.GetMatterDocumentTypes();
            }
            //For getting the next page of documents
            this.OnReactionTo<ShowNextPage>(RxRvApp.UIScheduler).Do(next =>
            {
                // The HasMore check stops requests once the token reports no further pages, and
                // Continue advances the token before it is sent with the current search and type
                // filters.
                CurrentThreadScheduler.Instance.Run(() =>
                {
                    if (_continuation.HasMore)
                    {
                        _continuation.Continue();
                        _app.Matter.GetMatterDocuments(MatterId, _continuation, SearchFilter,
                            GetDocumentTypeString(DocumentTypeFilter));
                    }
                });
            }).Until(OnError).DisposedBy(OnHide);

            this.OnReaction(p => p.SearchFilter).UpdateUIWith(filter =>
            {
                // The token is replaced before the query is sent, so the search request starts
                // from the first page.
                // A new token restarts paging for the new filter; DocumentsFiltered is cleared
                // afterwards so the next result set is added in full by the "Count == 0" check in
                // the documents handler.
                _continuation = new ContinuationToken();
                _app.Matter.GetMatterDocuments(MatterId, _continuation, SearchFilter, GetDocumentTypeString(DocumentTypeFilter));
                DocumentsFiltered.Clear();
            }).Until(OnError).DisposedBy(OnHide);
            
            this.OnReactionTo(p => p.DocumentTypeFilter).UpdateUIWith(typeFilter =>
            {
                // Same order as the search reaction: reset the token, request with it, then
                // clear the visible list.
                _continuation = new ContinuationToken();
                _app.Matter.GetMatterDocuments(MatterId, _continuation, SearchFilter, GetDocumentTypeString(DocumentTypeFilter));
                DocumentsFiltered.Clear();
            }).Until(OnError).DisposedBy(OnHide);
        }
        
        /// <summary>
        /// "All" maps to an empty string, meaning no type filter. Any other value passes through
        /// unchanged, for example "Email" stays "Email", and null stays null.
        /// </summary>
        public string GetDocumentTypeString(string typeName)
        {
            if (typeName != "All") return typeName;
            return "";
        }

        /// <summary>
        /// Waits for the next page published on NextItems after this call, skipping the cached
        /// current page.
        /// </summary>
        public async Task<IEnumerable<DocumentCellModel>> GetNextItems()
        {
            // Each OnNext from the documents handler completes the calls that were already waiting
            // when it arrived.
            return await NextItems.Skip(1).FirstAsync();
        }

        /// <summary>
        /// Every space-separated word of the search text must be found either in one of the
        /// document's properties or in its creation date's long date text. When the type filter is
        /// set, the type must also match exactly. For example, "lease 2019" needs both words to
        /// match.
        /// </summary>
        public bool ShouldShowFiltered(MatterDocument document, string filter, string typeFilter)
        {
            // A blank type or "All" turns the type condition off.
            var hasTypeFilter = !typeFilter.IsNullOrWhitespace() && typeFilter != "All";

            // An empty search becomes one empty word, which Contains matches in the date text, so
            // every document passes the text test. Likewise, two spaces in a row produce an empty
            // word that matches anything.
            if (filter.IsNullOrWhitespace())
                filter = "";

            // A missing creation date is formatted as the default DateTime, using the current
            // culture's long date pattern ("D").
            return filter.Split(' ').All(f => (document.PropertiesThatContainText(f, StringComparison.OrdinalIgnoreCase).Any()
                                              || document.CreationDate.GetValueOrDefault().ToString("D").Contains(f, StringComparison.OrdinalIgnoreCase))
                                              && (!hasTypeFilter || document.Type == typeFilter));
        }
    }
}
