/*
 * Builds a form for writing a note against a matter and sends it as a CreateNote action. Configure
 * seeds the matter, visibility and a fresh Guid, and Show wires the reactive handlers: matter
 * picking through a pushed list page, visibility mapped to ForInternalUse, and the save command.
 * Saving publishes CreateNote, and the page's own reaction calls AddMatterNote tagged with
 * CurrentGuid. A matter subscription item carrying that Guid turns off loading and pops the page,
 * while any error channel item reports a failure. NotesAppOrchestrator also processes CreateNote
 * as an event processor and hands it to CreateMatterNote.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Autofac;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Controls;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Query.Generic;
using Splat;
using BelvoVioApi.External;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.Notes
{
    /// <summary>
    /// Internal_Note maps to ForInternalUse true in Show. Message and Task map to false.
    /// </summary>
    public enum NoteVisibility
    {
        Internal_Note,
        Message,
        Task
    }

    /// <summary>
    /// Each property setter returns early when the value is unchanged, so bindings only hear about
    /// real changes.
    /// </summary>
    public class CreateFileNotePageModel : RxnViewModel, IViewModelWithCfg <CreateFileNotePageModel.Cfg>
    {
        /// <summary>
        /// A new Cfg defaults to an Internal_Note visibility and FromNotes true. Summary stays
        /// null, which leaves saving disabled after Configure.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public GraphQL.Client.Models.Matter.MatterSummary Summary { get; set; }
            public NoteVisibility DefaultVisibility { get; set; }
            public bool ShouldShowMatterSelection { get; set; }
            public bool FromNotes { get; set; }

            public Cfg()
            {
                DefaultVisibility = NoteVisibility.Internal_Note;
                FromNotes = true;
            }
        }

        private bool _showMatterSelection;
        public bool ShowMatterSelection
        {
            get { return _showMatterSelection; }
            set
            {
                if (_showMatterSelection == value)
                    return;

                _showMatterSelection = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This has no backing field, so the CurrentMatter setter raises its change notification by
        /// name.
        /// </summary>
        public bool ShowMatterDetails => CurrentMatter != null;

        private NoteVisibility _noteVisibility;
        public NoteVisibility NoteVisibility
        {
            get { return _noteVisibility; }
            set
            {
                if (_noteVisibility == value)
                    return;

                _noteVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only two visibilities are offered, so Task can be reached only through
        /// Cfg.DefaultVisibility. A new array is built on each read.
        /// </summary>
        public object[] NoteOptions => new object[]
        {
            NoteVisibility.Internal_Note,
            NoteVisibility.Message
        };

        private string _editorSubject;
        public string EditorSubject
        {
            get { return _editorSubject; }
            set
            {
                if (string.Equals(_editorSubject, value))
                    return;

                _editorSubject = value;
                OnPropertyChanged();
            }
        }

        private string _editorBody;
        public string EditorBody
        {
            get { return _editorBody; }
            set
            {
                if (string.Equals(_editorBody, value))
                    return;
                
                _editorBody = value;
                OnPropertyChanged();
            }
        }

        private bool _forInternalUse;
        public bool ForInternalUse
        {
            get { return _forInternalUse; }
            set
            {
                if (_forInternalUse == value)
                    return;

                _forInternalUse = value;
                OnPropertyChanged();
            }
        }

        private bool _currentUserIsInternal;
        public bool CurrentUserIsInternal
        {
            get { return _currentUserIsInternal; }
            private set
            {
                if (_currentUserIsInternal == value)
                    return;

                _currentUserIsInternal = value;
                OnPropertyChanged();
            }
        }

        private string _currentSubject;
        public string CurrentSubject
        {
            get { return _currentSubject; }
            set
            {
                if (string.Equals(_currentSubject, value))
                    return;

                _currentSubject = value;
                OnPropertyChanged();
            }
        }

        private GraphQL.Client.Models.Matter.MatterSummary _currentMatter;
        public GraphQL.Client.Models.Matter.MatterSummary CurrentMatter
        {
            get { return _currentMatter; }
            set
            {
                // Reference or overridden Equals decides whether the change is reported.
                // ShowMatterDetails is notified too because it is derived from this value.
                if (Equals(_currentMatter, value))
                    return;

                _currentMatter = value;
                OnPropertyChanged(nameof(ShowMatterDetails));
                OnPropertyChanged();
            }
        }

        private ICommand _matterCommand;
        public ICommand MatterCommand
        {
            get { return _matterCommand; }
            set
            {
                if (Equals(_matterCommand, value))
                    return;

                _matterCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get { return _saveCommand; }
            set
            {
                if (Equals(_saveCommand, value))
                    return;

                _saveCommand = value;
                OnPropertyChanged();
            }
        }

        private bool _canSave;
        public bool CanSave
        {
            get { return _canSave; }
            set
            {
                if (_canSave == value)
                    return;

                _canSave = value;
                OnPropertyChanged();
            }
        }

        private Guid _currentGuid;
        public Guid CurrentGuid
        {
            get { return _currentGuid; }
            set
            {
                if (_currentGuid == value)
                    return;

                _currentGuid = value;
                OnPropertyChanged();
            }
        }

        private bool _fromNotes;
        public bool FromNotes
        {
            get { return _fromNotes; }
            set
            {
                if (_fromNotes == value)
                    return;

                _fromNotes = value;
                OnPropertyChanged();
            }
        }

        private string _saveMessage;
        public string SaveMessage
        {
            get { return _saveMessage; }
            set
            {
                if (string.Equals(_saveMessage, value))
                    return;

                _saveMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This reads the same check that the constructor uses for the button text and page title.
        /// </summary>
        public bool IsConnect => AppConst.AppVersion.IsConnect();

        /// <summary>
        /// A null NoteSubjects list yields an empty array rather than null, so callers can read
        /// Length safely.
        /// </summary>
        public string[] Subjects => _app.Settings.NoteSubjects?.Select(s => s.StringValue).ToArray() ?? new string[0];

        private bool _tenantHasNoteSubject;

        /// <summary>
        /// This is true only when a source system is specified and at least one subject is
        /// configured. It is computed once in the constructor.
        /// </summary>
        public bool TenantHasNoteSubject
        {
            get { return _tenantHasNoteSubject; }
            private set
            {
                if (_tenantHasNoteSubject == value)
                    return;

                _tenantHasNoteSubject = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Key holds the selected matter's Id. Zero means no matter is selected, and CanSave
        /// follows it.
        /// </summary>
        private int _key;
        public int Key
        {
            get { return _key; }
            set
            {
                if (_key == value)
                    return;

                _key = value;
                OnPropertyChanged();
            }
        }

        public CreateFileNotePageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            // IsConnect chooses the wording of the save button and the title. Configure does not
            // change either.
            SaveMessage = AppConst.AppVersion.IsConnect() ? "Send" : "Save";
            CurrentUserIsInternal = true;
            TenantHasNoteSubject = app.Settings.SourceSystem != SourceSystemKeys.NoneSpecified && _app.Settings.NoteSubjects != null && _app.Settings.NoteSubjects.Count > 0;
            PageTitle = IsConnect ? "New Message" : "New File Note";
            // Preselection needs at least two subjects. For example, three subjects select the
            // first one, while a single subject or none leaves the subject as the empty string.
            CurrentSubject = Subjects.Length > 1 ? Subjects[0] : "";
        }

        public void Configure(Cfg cfg)
        {
            ShowMatterSelection = cfg.ShouldShowMatterSelection;
            ForInternalUse = false;
            NoteVisibility = cfg.DefaultVisibility;
            CurrentMatter = cfg.Summary;
            // A fresh Guid for each configuration lets Show tell this page's save result apart
            // from other items on the matter subscription.
            CurrentGuid = Guid.NewGuid();
            Key = cfg.Summary?.Id ?? 0;
            // A Summary with Id 42 enables saving at once. A null Summary gives Key 0, so saving
            // stays disabled until a matter is picked.
            CanSave = Key != 0;
            FromNotes = cfg.FromNotes;
        }

        /// <summary>
        /// Every subscription is added to one CompositeDisposable, so disposing the return value
        /// detaches all the handlers together. The handlers read CurrentGuid, Key and FromNotes,
        /// which Configure sets.
        /// </summary>
        public override IDisposable Show()
        {
            var subs = new System.Reactive.Disposables.CompositeDisposable();

            // This opens the matter list for timesheet use and passes the current file number so
            // it can be preselected. With no matter it passes null.
            MatterCommand = _publish
                .OnExecute(_ => _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(
                    new MattersListPageModel.Cfg { SelectedFileNumber = CurrentMatter == null ? null : CurrentMatter.FileNumber, ForTimesheet = true }));

            // The list page is popped before the selection is applied on the UI thread.
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Do(_ => _publish.Invoke(_nav.Pop()))
                .UpdateUIWith(selected =>
                        {
                            // Key is set before CurrentMatter, so the CanSave check below sees the
                            // new Id.
                            Key = selected.Matter.Id;
                            CurrentMatter = selected.Matter;
                            CanSave = Key != 0;
                        }
                    )
                .Until(OnError)
                .DisposedBy(subs);
            
            // Only the result whose QueryId matches this page's Guid ends the loading state and
            // closes the page. Results for other requests are ignored.
            _app.Matter.MatterSubscription.Where(s => s.QueryId == CurrentGuid)
                .Do(s =>
                    {
                        _publish.ToggleOffLoading();
                        _publish.Invoke(_nav.Pop());
                    })
                .Until(OnError)
                .DisposedBy(subs);

            // This subscription has no Guid filter, so any item on the error channel while the
            // page is shown clears loading and shows the save failure.
            _app.ErrorChannel.Do(s =>
                                 {
                                     _publish.ToggleOffLoading();
                                     _publish.UserError("Note failed to save");
                                 })
                .Until(OnError)
                .DisposedBy(subs);

            // ForInternalUse is derived from the chosen visibility. Only Internal_Note gives true,
            // while Message and Task give false. The visibility Configure chose applies from the
            // start; setting ForInternalUse directly is overwritten on the next visibility change.
            this.OnReaction(fgPage => fgPage.NoteVisibility, true)
                .Do(result =>
                    {
                        if (result == NoteVisibility.Internal_Note)
                        {
                            ForInternalUse = true;
                        }
                        else
                        {
                            ForInternalUse = false;
                        }
                    })
                .Until(OnError)
                .DisposedBy(subs);

            // This emits the current CanSave at once and then on each change, observed on the UI
            // scheduler, and it gates the save command.
            var canExecute = this.OnReaction(p => p.CanSave, true, RxRvApp.UIScheduler);

            // The subject falls back to CurrentSubject only when EditorSubject is null. An empty
            // string entered in the editor is sent as it is. The values are read when the command
            // runs, not when it is built.
            SaveCommand = _publish.OnExecute(_ => new CreateNote
            {
                Subject =  EditorSubject ?? CurrentSubject, 
                Body = EditorBody, 
                ForInternalUse = ForInternalUse, 
                Key = Key
            }, canExecute);

            // The page handles the CreateNote it publishes. It shows loading, tracks the event
            // with the tenant id, and then starts the save.
            this.OnReactionTo<CreateNote>()
                .Do(note =>
                    {                     
                        _publish.ToggleIsLoading("Submitting");
                        Analytics.TrackEvent("Create File Note", new System.Collections.Generic.Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
                        // CurrentGuid goes with the request, and the matter subscription handler
                        // above uses it to match the reply.
                        _app.Matter.AddMatterNote(_app.User.FriendlyName, note.Subject, note.Body, note.ForInternalUse, note.Key, CurrentGuid, AppConst.AppVersion.IsConnect(),FromNotes);
                    })
                .Until(OnError)
                .DisposedBy(subs);

            return subs;
        }
        
        /// <summary>
        /// This carries the fields read at save time from the page, plus NoteType, which
        /// SaveCommand does not set.
        /// </summary>
        public class CreateNote : IAction
        {
            public NoteType NoteType { get; set; }

            public string Subject { get; set; }

            public string Body { get; set; }

            public bool ForInternalUse { get; set; }

            public int Key { get; set; }
        }
    }

    public partial class NotesAppOrchestrator: IEventProcessor<CreateFileNotePageModel.CreateNote>
    {
        readonly BelvoVio.GraphQL.App.AppController _app;
        public NotesAppOrchestrator(BelvoVio.GraphQL.App.AppController app)
        {
            _app = app;
        }

        /// <summary>
        /// The lambda ignores its observer argument and returns whatever CreateMatterNote gives for
        /// the same event.
        /// </summary>
        public IObservable<MelnoMex.Interfaces.Client.Events.IEvent> Process(CreateFileNotePageModel.CreateNote @event)
        {
            return MelnoMex.Common.Client.Reactive.RrObservable.Create<MelnoMex.Interfaces.Client.Events.IEvent>(o =>
            {
                return CreateMatterNote(@event);
            });
        }
    }
}
