/*
 * A view model for a page that creates a note on a client (party), optionally linked to a matter.
 * Configure copies the navigation settings into the page, gives Key and CurrentClient their first
 * values and makes a new CurrentGuid. Show wires the rest. The client and matter commands push
 * list pages, and the selections sent back pop those pages and fill CurrentClient or
 * CurrentMatter. The save command publishes a CreateNote action, whose handler builds the
 * reference and calls AddPartyNote. A party subscription reply carrying the same CurrentGuid then
 * hides loading and pops this page, while anything on the error channel shows a save failure.
 */
namespace BelvoVio.Features.BelvoVio_Mobile.Notes
{
	using System;
	using System.Linq;
	using System.Reactive;
	using System.Reactive.Disposables;
	using System.Reactive.Linq;
	using Autofac;
	using MelnoMex.Common.Client.Reactions;
	using MelnoMex.Common.Client.Reactions.Commanding;
	using MelnoMex.Common.Client.Reactive;
	using MelnoMex.BelvoVio.Domain;
	using GraphQL.App;
	using GraphQL.Client;
	using GraphQL.Client.Models.Matter;
	using GraphQL.Client.Models.Party;
	using GraphQL.Client.Mutation;
	using GraphQL.Client.Query.Generic;
	using MelnoMex.Interfaces.Client.Reactive;
	using Alerts;
	using BelvoVio.Features.Matters.MatterList;
	using Navigation;
	using Navigation.Pages;
	using BelvoVio.Features.Parties.PartiesList;
	using BelvoVio.Controls;
	using MelnoMex.Interfaces.Client.Events;
	using BelvoVio.Features.Navigation.Pages;
	using Microsoft.Azure.Mobile.Analytics;

	/// <inheritdoc />
	public class CreateClientNotePageModel : RxnViewModel, IViewModelWithCfg<CreateClientNotePageModel.Cfg>
	{
		/// <summary>
		/// do we need to show the client selection control?
		/// </summary>
		public bool ShowClientSelection
		{
			get { return this._showClientSelection; }
			set
			{
				// The equality guard means OnPropertyChanged fires only on a real change, so
				// bindings are not refreshed for a repeated value.
				if (this._showClientSelection == value) return;
				this._showClientSelection = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// should we show the selected client or hide it?
		/// </summary>
		public bool ShowClientDetails
		{
			get
			{
				// This property has no setter, so the CurrentClient setter raises its change
				// notification by name.
				return this.CurrentClient != null;
			}
		}

		public bool ShowMatterDetails
		{
			get
			{
				// This is derived the same way as ShowClientDetails, and the CurrentMatter setter
				// raises its notification.
				return this.CurrentMatter != null;
			}
		}

		/// <summary>
		/// should we show the save button?
		/// </summary>
		public bool CanSave
		{
			get { return this._canSave; }
			set
			{
				if (this._canSave == value) return;
				this._canSave = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// editor's current subject
		/// </summary>
		public string EditorSubject
		{
			get { return editorSubject; }
			set
			{
				// string.Equals treats two nulls as equal, so setting null over null raises
				// nothing.
				if (string.Equals(this.editorSubject, value)) return;
				this.editorSubject = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// editor's current body
		/// </summary>
		public string EditorBody
		{
			get { return editorBody; }
			set
			{
				if (string.Equals(this.editorBody, value)) return;
				this.editorBody = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Reference information such as chargeable time indicators
		/// </summary>
		public string Reference
		{
			get { return this._reference; }
			set
			{
				if (String.Equals(this._reference, value)) return;
				this._reference = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Matter Id from MattersList
		/// </summary>
		public int? MatterId
		{
			get { return this._matterId; }
			set
			{
				// The comparison reads MatterId through its getter, and Nullable.Equals treats
				// null against null as equal.
				if (Nullable.Equals(this.MatterId, value)) return;
				this._matterId = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Is it for Internal Only Use
		/// </summary>
		public bool ForInternalUse
		{
			get { return this._forInternalUse; }
			set
			{
				if (this._forInternalUse == value) return;
				this._forInternalUse = value;
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		/// The constructor sets this to true, and the setter is private, so no other code shown
		/// here changes it.
		/// </summary>
		public bool CurrentUserIsInternal
		{
			get { return this._currentUserIsInternal; }
			private set
			{
				if (this._currentUserIsInternal == value) return;
				this._currentUserIsInternal = value;
				this.OnPropertyChanged();
			}
		}
		/// <summary>
		/// Current Note subject
		/// </summary>
		public string CurrentSubject
		{
			get { return this._currentSubject; }
			set
			{
				if (String.Equals(this._currentSubject, value)) return;
				this._currentSubject = value;
				this.OnPropertyChanged();
			}
		}
		public PartySummary CurrentClient
		{
			get { return this.currentClient; }
			set
			{
				if (Equals(this.currentClient, value)) return;

				this.currentClient = value;
				// The derived ShowClientDetails flag is notified along with CurrentClient itself,
				// because it has no setter of its own to raise it.
				OnPropertyChanged("ShowClientDetails");
				OnPropertyChanged();
			}
		}
		public MatterSummary CurrentMatter
		{
			get { return this.currentMatter; }
			set
			{
				if (Equals(this.currentMatter, value)) return;

				this.currentMatter = value;
				OnPropertyChanged("ShowMatterDetails");
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// the subscription id of the note
		/// </summary>
		public Guid CurrentGuid
		{
			// This is passed to AddPartyNote and then compared with QueryId on the party
			// subscription, which is how the page recognises the reply to its own save.
			get { return this._currentGuid; }
			set
			{
				if (this._currentGuid == value) return;
				this._currentGuid = value;
				this.OnPropertyChanged();
			}
		}

		/// <summary>
		///sends a client/contact reaction
		/// </summary>
		public System.Windows.Input.ICommand ClientCommand
		{
			get { return this._clientCommand; }
			set
			{
				if (Equals(this._clientCommand, value)) return;
				this._clientCommand = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// sends a matter reaction
		/// </summary>
		public System.Windows.Input.ICommand MatterCommand
		{
			get { return this._matterCommand; }
			set
			{
				if (Equals(this._matterCommand, value)) return;
				this._matterCommand = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// sends a save request reaction
		/// </summary>
		public System.Windows.Input.ICommand SaveCommand
		{
			get { return this._saveCommand; }
			set
			{
				if (Equals(this._saveCommand, value)) return;
				this._saveCommand = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// This is copied from Cfg in Configure and passed unchanged as the last argument of
        /// AddPartyNote.
        /// </summary>
        public bool FromNotes
        {
            get { return this._fromNotes; }
            set
            {
                if (this._fromNotes == value) return;
                this._fromNotes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor sets this false only when the source system is Interpreter.
        /// </summary>
        public bool HasReference
        {
            get { return this._hasReference; }
            set
            {
                if (this._hasReference == value) return;
                this._hasReference = value;
                OnPropertyChanged();
            }
        }

        public string SubjectTitle
        {
            get { return this._subjectTitle; }
            set
            {
                if (string.Equals(this._subjectTitle, value)) return;
                this._subjectTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// On save, this count decides how many '*' characters are written into Reference.
        /// </summary>
        public int StarCount
        {
            get { return this._starCount; }
            set
            {
                if (this._starCount == value) return;
                this._starCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The only write shown is the reset to false in Configure.
        /// </summary>
        bool _saveHasBegun
		{
			get { return this._saveHasBegunValue; }
			set
			{
				if (this._saveHasBegunValue == value) return;
				this._saveHasBegunValue = value;
				OnPropertyChanged();
			}
		}

        /// <summary>
        /// possible subjects for the note
        /// </summary>
        public string[] Subjects { get { return _app.Settings.NoteSubjects.Select(s => s.StringValue).ToArray(); } }

		/// <summary>
		/// This is true only when the source system is Interpreter or
		/// AdvancedInformationTechnology.
		/// </summary>
		public bool TenantHasNoteSubject
		{
			get { return this._tenantHasNoteSubject; }
			private set
			{
				if (this._tenantHasNoteSubject == value) return;
				this._tenantHasNoteSubject = value;
				this.OnPropertyChanged();
			}
		}
		/// <summary>
		/// is this a generic client note, or person or matter note
		/// </summary>
		public int Key
		{
			// A nonzero Key sets CanSave true, in Configure and on party selection. Setting Key to
			// zero does not turn CanSave back off.
			get { return this._key; }
			set
			{
				if (this._key == value) return;
				this._key = value;
				OnPropertyChanged();
			}
		}
	    /// <summary>
	    /// The constructor sets the defaults that depend on the tenant's source system, before any
	    /// Cfg arrives.
	    /// </summary>
	    public CreateClientNotePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            CurrentUserIsInternal = true;

            this.TenantHasNoteSubject = (this._app.Settings.SourceSystem == BelvoVioApi.External.SourceSystemKeys.Interpreter || this._app.Settings.SourceSystem == BelvoVioApi.External.SourceSystemKeys.AdvancedInformationTechnology);
            this.HasReference = this._app.Settings.SourceSystem != BelvoVioApi.External.SourceSystemKeys.Interpreter;
            // For example, an AdvancedInformationTechnology tenant sees the label "Category", and
            // every other tenant sees "Subject".
            this.SubjectTitle = this._app.Settings.SourceSystem == BelvoVioApi.External.SourceSystemKeys.AdvancedInformationTechnology ? "Category" : "Subject";
            this.PageTitle = "New Note";
            // Subjects is rebuilt from settings on each read. When there are none, the default
            // subject is the empty string rather than null.
            this.CurrentSubject = Subjects.Length > 0 ? Subjects[0] : "";
        }

        /// <summary>
        /// Configures the page based upon the configuration it was given by navigation
        /// </summary>
        /// <param name="cfg">data configuration coming from the navigation service that was used to create this page</param>
        public void Configure(Cfg cfg)
        {
			// ForInternalUse is cleared and _saveHasBegun is reset, so a reused page instance does
			// not keep these values from an earlier note.
			this.ShowClientSelection = cfg.ShouldShowClientSelection;
			this.ForInternalUse = false;
			this.CurrentClient = cfg.Summary;
			this._saveHasBegun = false;
            this.Key = cfg.Key;
            // Save is enabled only when a party key is already known. Otherwise it waits for a
            // party to be selected in Show.
            if (this.Key != 0)
            {
                this.CanSave = true;
            }

            this.PageTitle = "New Client Note";
            // Each Configure makes a fresh guid, so replies meant for an earlier note made through
            // this instance will not match.
            this.CurrentGuid = Guid.NewGuid();
            this.FromNotes = cfg.FromNotes;
        }
        /// <summary>
        /// Every subscription ends when OnError fires and is added to the returned
        /// CompositeDisposable, so disposing the result tears them all down together.
        /// </summary>
        public override IDisposable Show()
        {
            CompositeDisposable disposables = new CompositeDisposable();

            ClientCommand = _publish.OnExecute(_ => _nav.Push<PartiesListTabbedPageModel>());
            // ForTimesheet = true is the only setting given to the matter list.
            MatterCommand = _publish.OnExecute(_ => _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg{ ForTimesheet = true }));
            this.OnReactionTo<PartiesListPageModel.PartySelected>()
                .Do(party =>
                {
                    // Do runs before UpdateUIWith, so the list page is popped first and the
                    // selection is then applied on the UI.
                    this._publish(this._nav.Pop());

                })
                .UpdateUIWith(selected =>
                {
                    // Key takes the selected party's Id, and this becomes the Key sent in
                    // CreateNote.
                    Key = selected.Party.Id;
					this.CurrentClient = selected.Party;
                    if (this.Key != 0)
                    {
                        this.CanSave = true;
                    }

                })
                .Until(this.OnError)
                .DisposedBy(disposables);

            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Do(matter =>
                {
                    // The matter list page is popped in the same way as the party list.
                    this._publish(this._nav.Pop());

                })
                .UpdateUIWith(selected =>
                {
                    this.CurrentMatter = selected.Matter;

                    // MatterId is read back from the matter that was just assigned, and it is
                    // later passed to AddPartyNote.
                    this.MatterId = this.CurrentMatter.Id;
                })
                .Until(this.OnError)
                .DisposedBy(disposables);

            // CurrentGuid is read on each notification, so only replies tagged with the current
            // note's guid close the page.
            this._app.Party.PartySubscription
                .Where(s => s.QueryId == this.CurrentGuid)
                .Do(s =>
                {
                    this._publish(new ToggleOffLoading());
                    this._publish(this._nav.Pop());
                })
                .Until(this.OnError)
                .DisposedBy(disposables);

            // Anything published on the app's error channel triggers this handler, whatever its
            // source. It clears loading and shows the same "Note failed to save" message.
            this._app.ErrorChannel.Do(s =>
                {
                    this._publish(new ToggleOffLoading());
					this._publish(new UserError("Note failed to save"));
				})
				.Until(this.OnError)
				.DisposedBy(disposables);

			// The command's enabled state follows CanSave changes, which are observed on the UI
			// scheduler.
			var canSaveObservable = this.OnReaction(_ => _.CanSave, true, RxRvApp.UIScheduler);
			// The ?? falls back to CurrentSubject only when EditorSubject is null. An empty string
			// is sent as it is.
			SaveCommand = _publish.OnExecute(_ => new CreateNote
			{
				Subject = EditorSubject ?? CurrentSubject,
				Body = EditorBody,
				Key = Key
			}, canSaveObservable);

			// This handles the CreateNote that SaveCommand publishes. It shows the loading
			// indicator, records the event, builds Reference and calls AddPartyNote.
			this.OnReactionTo<CreateNote>()
				.Do(note =>
				{
					this._publish(new ToggleIsLoading("Submitting"));
					Analytics.TrackEvent("Create File Note", new System.Collections.Generic.Dictionary<string, string> { ["Tenant"] = _app.User.TenantId });

                    // Reference is rebuilt from scratch on every save, so it always matches
                    // StarCount. For example, StarCount 3 gives "***" and StarCount 0 gives "".
                    this.Reference = "";
                    for (int i = 0; i < this.StarCount; i++)
                    {
                        this.Reference += "*";
                    }
                    // Name, subject, body and key come from the user and the action, while the
                    // guid, matter, reference and FromNotes come from the page state.
                    this._app.Party.AddPartyNote(this._app.User.FriendlyName, note.Subject, note.Body, note.Key, this.CurrentGuid, this.MatterId, this.Reference, this.FromNotes);
				})
				.Until(this.OnError)
				.DisposedBy(disposables);
			
			return disposables;
        }

        /// <summary>
        /// Configuration that is required to show this page
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            /// <summary>
            /// the key this note should be related to
            /// </summary>
            public int Key { get; set; }

            /// <summary>
            /// the person or organisation summary that this note should be created on
            /// </summary>
			public PartySummary Summary { get; set; }

			/// <summary>
			/// wether to show the client selection part
			/// </summary>
			public bool ShouldShowClientSelection { get; set; }

			/// <summary>
			/// if we're accessing the page through the notes tab
			/// </summary>
            public bool FromNotes { get; set; }

            /// <summary>
            /// FromNotes defaults to true, so callers have to clear it explicitly when they do not
            /// come from the notes tab.
            /// </summary>
            public Cfg()
            {
                FromNotes = true;
            }
        }

		/// <summary>
		/// command to create a new note
		/// </summary>
		public class CreateNote : IAction
		{
			/// <summary>
			/// the subject of the note
			/// </summary>
			public string Subject { get; set; }

			/// <summary>
			/// the body of the note
			/// </summary>
			public string Body { get; set; }

			/// <summary>
			/// the id of the party this should be related to
			/// </summary>
			public int Key { get; set; }
		}

        #region members

        /// <summary>
        /// These are the backing fields for the notifying properties above. They are changed
        /// through the setters so that bindings are told.
        /// </summary>
        bool _canSave;
        string editorSubject;
        string editorBody;
        string _reference;
        int? _matterId;
        bool _forInternalUse;
        bool _currentUserIsInternal;
        string _currentSubject;
        PartySummary currentClient;
        MatterSummary currentMatter;
        Guid _currentGuid;
	    System.Windows.Input.ICommand _clientCommand;
	    System.Windows.Input.ICommand _matterCommand;
		System.Windows.Input.ICommand _saveCommand;
        bool _hasReference;
        string _subjectTitle;
        int _starCount;
        bool _saveHasBegunValue;
		bool _tenantHasNoteSubject;
		int _key;
		bool _showClientSelection;
		bool _fromNotes;

		#endregion
	}
}
