/*
 * Backs a mobile page that lists a party's documents. Configure seeds the party id, empty
 * collections and an "All" type filter. Show then wires the reactive subscriptions that load the
 * documents, rebuild the visible list when the search text or type filter changes, and open a
 * tapped document. Opening takes two steps: the selection command requests a document URL and
 * remembers the title in CurrDocName, and a separate subscription to the party stream receives
 * that URL, opens it through AppOpener and then pushes a prefilled timeslip page. Configure must
 * run before Show, because Show reads NameId, PartyDocuments and DocumentTypeFilterList.
 */
using BelvoVio.Component;
using BelvoVio.Features.Apps;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Party;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using BelvoVio.Features.Alerts;
using BelvoVio.Controls;
using System.Windows.Input;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Helpers;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Result;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	public class PartyDocumentsPageModel : OutputViewModel, IViewModelWithCfg<PartyDetailsCfg>
	{
		public PartyDocumentsPageModel(AppController app, INavigationService<IRxnPageModel> nav, IOpenApps appOpener) : base(app, nav)
		{
			AppOpener = appOpener;
		}

		/// <summary>
		/// Leaves Show starting from an empty document list, with IsLoading set and the type filter
		/// on "All", which is also the first entry of the filter list.
		/// </summary>
		public void Configure(PartyDetailsCfg cfg)
		{
			NameId = cfg.NameId;
			PartyDocuments = new List<PartyDocument>();
			Documents = new ObservableCollectionFast<DocumentCellModel>();
			IsLoading = true;

			DocumentTypeFilterList = new string[] { "All" };
			DocumentTypeFilter = DocumentTypeFilterList[0];

			PartySummary = cfg.Summary;
		}

		PartySummary _PartySummary;
		public PartySummary PartySummary
		{
			get { return _PartySummary; }
			set
			{
				if (Equals(_PartySummary, value))
					return;
				_PartySummary = value;
				OnPropertyChanged();
			}
		}


		IOpenApps _AppOpener;
		public IOpenApps AppOpener
		{
			get { return _AppOpener; }
			set
			{
				if (Equals(_AppOpener, value))
					return;
				_AppOpener = value;
				OnPropertyChanged();
			}
		}


		/// <summary>
		/// Title of the last selected document; the URL handler reads it later to name the opened
		/// document and to fill the timeslip notes.
		/// </summary>
		string _CurrDocName;
		public string CurrDocName
		{
			get { return _CurrDocName; }
			set
			{
				if (string.Equals(_CurrDocName, value, StringComparison.Ordinal))
					return;
				_CurrDocName = value;
				OnPropertyChanged();
			}
		}


		int _NameId;
		public int NameId
		{
			get { return _NameId; }
			set
			{
				if (_NameId == value)
					return;
				_NameId = value;
				OnPropertyChanged();
			}
		}


		bool _NoDocuments;
		public bool NoDocuments
		{
			get { return _NoDocuments; }
			set
			{
				if (_NoDocuments == value)
					return;
				_NoDocuments = value;
				OnPropertyChanged();
			}
		}


		List<PartyDocument> _PartyDocuments;
		public List<PartyDocument> PartyDocuments
		{
			get { return _PartyDocuments; }
			set
			{
				if (Equals(_PartyDocuments, value))
					return;
				_PartyDocuments = value;
				OnPropertyChanged();
			}
		}


		ObservableCollectionFast<DocumentCellModel> _Documents;
		public ObservableCollectionFast<DocumentCellModel> Documents
		{
			get { return _Documents; }
			set
			{
				if (Equals(_Documents, value))
					return;
				_Documents = value;
				OnPropertyChanged();
			}
		}


		string[] _DocumentTypeFilterList;
		public string[] DocumentTypeFilterList
		{
			get { return _DocumentTypeFilterList; }
			set
			{
				if (Equals(_DocumentTypeFilterList, value))
					return;
				_DocumentTypeFilterList = value;
				OnPropertyChanged();
			}
		}


		string _DocumentTypeFilter;
		public string DocumentTypeFilter
		{
			get { return _DocumentTypeFilter; }
			set
			{
				if (string.Equals(_DocumentTypeFilter, value, StringComparison.Ordinal))
					return;
				_DocumentTypeFilter = value;
				OnPropertyChanged();
			}
		}


		string _SearchFilter;
		public string SearchFilter
		{
			get { return _SearchFilter; }
			set
			{
				if (string.Equals(_SearchFilter, value, StringComparison.Ordinal))
					return;
				_SearchFilter = value;
				OnPropertyChanged();
			}
		}


		ICommand _DocumentSelectedCommand;
		public ICommand DocumentSelectedCommand
		{
			get { return _DocumentSelectedCommand; }
			set
			{
				if (Equals(_DocumentSelectedCommand, value))
					return;
				_DocumentSelectedCommand = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Publishes navigation to this page and records an analytics event tagged with the user's
		/// tenant.
		/// </summary>
		public void SwapToTab()
		{
			_publish(new NavigationEvent { ToPage = "PartyDocumentsPageModel" });
			Analytics.TrackEvent("View Party Documents", new Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
		}

		public override IDisposable Show()
		{
			// Every subscription below is added to this, so disposing the returned value stops all
			// of them together.
			var disp = new CompositeDisposable();

			DocumentSelectedCommand = _publish
				.OnExecute(document =>
				{
					Analytics.TrackEvent("Open Document", new Dictionary<string, string> { { "Tenant", _app.User.TenantId }, { "Source", "MatterSummary" } });

					// A null parameter pushes an empty document page instead of fetching a URL.
					if (document == null)
						return _nav.Push<DocumentPageModel>(false);

					var documentCell = document as DocumentCellModel;

					// This only requests the URL; the answer comes back through PartySubscription
					// below. The last argument is true when the document type is "msg" in any
					// letter case.
					_app.Party.GetDocumentUrl(NameId, documentCell.Document.DocumentId, documentCell.Document.Type.ToLower() == "msg");
					CurrDocName = documentCell.DocTitle;
					_publish(new ToggleIsLoading("Retrieving Document"));

					return null;
				});

			// Handles every document URL answer on the party stream and turns off the loading
			// indicator that the selection command switched on.
			_app.Party.PartySubscription
				.Where(s => s is PartyDocumentUrlQuery)
				.Subscribe(s =>
				{
					PartyDocumentUrlQuery model = s as PartyDocumentUrlQuery;
					_publish(new ToggleOffLoading());

					var url = model.PartyDetails?.DocumentUrl;

					// new Uri throws for a null or malformed URL, which reaches the catch and
					// shows the user an error.
					try
					{
						// When the app reports how long the document was open, a timeslip page is
						// pushed in create mode, dated today, with that duration or zero if none
						// was reported.
						AppOpener.Open(new Uri(url), CurrDocName).Subscribe(duration =>
						{

							var documentDetails = new TimeslipSummary
							{
								ItemDate = DateTime.Today,
								TimeWorked = duration ?? TimeSpan.Zero
							};

							_publish(_nav.Push<TimeslipPage, TimeslipSimplePageModel, TimeslipSimplePageModel.SimpleCfg>(new TimeslipSimplePageModel.SimpleCfg
							{
								StartDate = DateTime.Today,
								ShouldToastValidationWarning = false,
								CanEditMatter = true,
								IsCreateMode = true,
								Duration = duration,
								PartySummary = PartySummary,
								Notes = $"Viewing Document { CurrDocName }",
								Timeslip = documentDetails
							}, false));
						});
					}
					catch (Exception)
					{
						_publish(new UserError("Unable to open this document"));
					}
				})
				.DisposedBy(disp);

			// A zero id loads nothing, so IsLoading stays true.
			if (NameId != 0)
			{
				_app.Party.GetNameSubscription(NameId)
					.UpdateUIWith(m =>
					{
						// An update that has no documents is ignored, and the current list and
						// loading state are left as they are.
						if (m?.Documents == null)
							return;

						// Assigning null first raises a change notification for the cleared value
						// before the new list is set.
						PartyDocuments = null;
						PartyDocuments = m.Documents.ToList();
						Documents = new ObservableCollectionFast<DocumentCellModel>();

						if (PartyDocuments != null)
						{
							// Only documents that pass both current filters are shown, newest
							// creation date first.
							Documents.AddRange(PartyDocuments
								.Where(d => ShouldShowFiltered(d, SearchFilter, DocumentTypeFilter))
									.OrderByDescending(d => d.CreationDate)
									.Select(d => new DocumentCellModel(d)));

							// Identify distinct Document Types for Search Filter
							PartyDocuments.ForEach(d => DocumentTypeFilterList = DocumentTypeFilterList.Concat(new[] { d.Type }).ToArray());
							// Types are appended to the existing list and then de-duplicated in
							// first-seen order, so "All" stays first; for example, types pdf, msg,
							// pdf give All, pdf, msg.
							DocumentTypeFilterList = DocumentTypeFilterList.Distinct().ToArray();
						}

						// Computed from the filtered list, so documents hidden by a filter count
						// as absent.
						NoDocuments = Documents.Count == 0;
						IsLoading = false;
					})
					.Until(OnError)
					.DisposedBy(disp);
			}


			// Both reactions rebuild the existing collection in place from the full
			// PartyDocuments. Each reads both current filter properties, not just the value that
			// changed.
			this.OnReaction(p => p.SearchFilter)
				.UpdateUIWith(filter =>
				{
					Documents.ClearAndAddRange(PartyDocuments
						.Where(d => ShouldShowFiltered(d, SearchFilter, DocumentTypeFilter))
							.OrderByDescending(d => d.CreationDate)
							.Select(d => new DocumentCellModel(d)));

				})
				.Until(OnError)
				.DisposedBy(disp);

			this.OnReactionTo(p => p.DocumentTypeFilter)
				.UpdateUIWith(typeFilter =>
				{
					Documents.ClearAndAddRange(PartyDocuments
						.Where(d => ShouldShowFiltered(d, SearchFilter, DocumentTypeFilter))
							.OrderByDescending(d => d.CreationDate)
							.Select(d => new DocumentCellModel(d)));

				})
				.Until(OnError)
				.DisposedBy(disp);

			return disp;
		}

		/// <summary>
		/// Filters on document properties, creation date, and document type
		/// </summary>
		public bool ShouldShowFiltered(PartyDocument document, string filter, string typeFilter)
		{
			// The type filter applies only when it is non-blank and not "All". The match is exact
			// and case-sensitive.
			bool hasTypeFilter = !String.IsNullOrWhiteSpace(typeFilter) && typeFilter != "All";

			// A blank search becomes a single empty token, which every document matches, since any
			// string contains "".
			if (String.IsNullOrWhiteSpace(filter))
				filter = "";
			
			// Each space-separated token must appear in some document property or in the long-date
			// text of the creation date, ignoring case. For example, "smith pdf" needs both words
			// to match. A missing creation date is formatted as the default DateTime.
			return filter.Split(' ')
				.All(f => (document.PropertiesThatContainText(f, StringComparison.OrdinalIgnoreCase)
				.Any() || document.CreationDate.GetValueOrDefault().ToString("D").Contains(f, StringComparison.OrdinalIgnoreCase))
				&& (hasTypeFilter ? document.Type == typeFilter : true));
		}
	}
}
