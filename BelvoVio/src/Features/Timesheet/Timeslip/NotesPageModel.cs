/*
 * Backs a notes page where the user types a timeslip note or picks one from a list of recent or
 * standard narratives, with a text filter over that list. Configure seeds the editor text and the
 * submitted flag. Show builds the recent list from settings, listens on the timesheet stream for
 * standard narratives, creates the commands and wires the reactions, and its returned disposable
 * owns every subscription it makes. ShowLongRunning starts the lookup whose result fills _standard
 * through that subscription. Each edit of EditorNotes is published as a NoteSelected action, and a
 * published ClearNotes action comes back here to empty the editor.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.Common.Client.Reactive;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public class NotesPageModel : RxnViewModel, IViewModelWithCfg<NotesPageModel.Cfg>
    {
        /// <summary>
        /// Carries the starting note and submitted flag; it can't be built from or turned into a
        /// URL, since both conversions throw NotSupportedException, so it has to be passed as an
        /// object.
        /// </summary>
        public class Cfg : ICfgFromUrl
        {
            public string Note { get; set; }
            public bool IsSubmitted { get; set; }

            public string UrlEncode()
            {
                throw new NotSupportedException();
            }

            public object FromUrl(string urlEncodedCfg)
            {
                throw new NotSupportedException();
            }
        }
        string _editorNotes;
        /// <summary>
        /// The ordinal comparison means a change only in letter case still notifies, and every
        /// notification drives the publishing reaction in Show.
        /// </summary>
        public string EditorNotes
        {
            get { return _editorNotes; }
            set
            {
                if (string.Equals(_editorNotes, value, StringComparison.Ordinal))
                {
                    return;
                }

                _editorNotes = value;
                OnPropertyChanged("EditorNotes");
            }
        }

        DefaultNarrative[] _narrative;
        /// <summary>
        /// Holds the list currently shown, the recent or standard set, possibly narrowed by
        /// NoteFilter; Equals on arrays compares references, so any newly built array notifies even
        /// when its contents match.
        /// </summary>
        public DefaultNarrative[] Narrative
        {
            get { return _narrative; }
            private set
            {
                if (Equals(Narrative, value))
                {
                    return;
                }

                _narrative = value;
                OnPropertyChanged("Narrative");
            }
        }

        NoteType _selectedNoteType;

        public NoteType SelectedNoteType
        {
            get { return _selectedNoteType; }
            set
            {
                if (_selectedNoteType == value)
                {
                    return;
                }

                _selectedNoteType = value;
                OnPropertyChanged("SelectedNoteType");
            }
        }

        /// <summary>
        /// Starts as an empty array so PopulateNotesWith can assign it before Show runs without
        /// showing null.
        /// </summary>
        private RecentNarrative[] _recent = new RecentNarrative[0];

        string _noteFilter;
        public string NoteFilter
        {
            get { return _noteFilter; }
            set
            {
                if (string.Equals(_noteFilter, value, StringComparison.Ordinal))
                {
                    return;
                }

                _noteFilter = value;
                OnPropertyChanged("NoteFilter");
            }
        }

        /// <summary>
        /// The EditorNotes reaction in Show skips publishing when the editor holds exactly this
        /// text.
        /// </summary>
        public string Placeholder => "Tap to add note";

        bool _isSubmitted;
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            private set
            {
                if (_isSubmitted == value) return;
                _isSubmitted = value;
                OnPropertyChanged("IsSubmitted");
            }
        }

        bool _shouldFocus;
        /// <summary>
        /// Set to true when notes are cleared and never set back to false in this class.
        /// </summary>
        public bool ShouldFocus
        {
            get { return _shouldFocus; }
            set
            {
                if (_shouldFocus == value)
                    return;
                _shouldFocus = value;
                OnPropertyChanged("ShouldFocus");
            }
        }

        bool _isOrbit;

        public bool IsOrbit
        {
            get { return _isOrbit; }
            set
            {
                if (_isOrbit == value) return;
                _isOrbit = value;
                OnPropertyChanged("IsOrbit");
            }
        }

        /// <summary>
        /// Gives the picker Recent first, then Standard.
        /// </summary>
        public object[] NoteTypes => new object[] { NoteType.Recent, NoteType.Standard };

        ICommand _noteTypeSelected;
        public ICommand NoteTypeSelected
        {
            get { return _noteTypeSelected; }
            private set
            {
                if (Equals(_noteTypeSelected, value))
                {
                    return;
                }

                _noteTypeSelected = value;
                OnPropertyChanged("NoteTypeSelected");
            }
        }

        ICommand _searchFilterCommand;
        public ICommand SearchFilterCommand
        {
            get { return _searchFilterCommand; }
            private set
            {
                if (Equals(_searchFilterCommand, value))
                {
                    return;
                }

                _searchFilterCommand = value;
                OnPropertyChanged("SearchFilterCommand");
            }
        }

        ICommand _noteSelectedCommand;
        public ICommand NoteSelectedCommand
        {
            get { return _noteSelectedCommand; }
            private set
            {
                if (Equals(_noteSelectedCommand, value))
                {
                    return;
                }

                _noteSelectedCommand = value;
                OnPropertyChanged("NoteSelectedCommand");
            }
        }

        ICommand _doneCommand;
        public ICommand DoneCommand
        {
            get { return _doneCommand; }
            private set
            {
                if (Equals(_doneCommand, value))
                {
                    return;
                }

                _doneCommand = value;
                OnPropertyChanged("DoneCommand");
            }
        }

        ICommand _clearNotesCommand;
        public ICommand ClearNotesCommand
        {
            get { return _clearNotesCommand; }
            private set
            {
                if (Equals(_clearNotesCommand, value))
                {
                    return;
                }

                _clearNotesCommand = value;
                OnPropertyChanged("ClearNotesCommand");
            }
        }

        public NotesPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Notes";

            // Fixed once at construction from the app type; nothing here changes it later.
            IsOrbit = AppConst.AppVersion == AppType.Orbit;
        }

        public void Configure(Cfg cfg)
        {
            // Selection is reset to Recent even when cfg is null; with null, the editor text and
            // submitted flag keep their current values.
            SelectedNoteType = NoteType.Recent;

            if (cfg == null)
            {
                return;
            }

            EditorNotes = cfg.Note;
            IsSubmitted = cfg.IsSubmitted;
        }

        DefaultNarrative[] _standard;
        public override IDisposable Show()
        {
            var dispose = new CompositeDisposable();

            // Deduplicates recent narratives by text and orders them by how often each text
            // occurs; settings holding "Travel", "Meeting", "Travel" give "Travel" then "Meeting",
            // and ties keep their first-seen order because GroupBy and OrderByDescending preserve
            // order.
            _recent = _app.Settings.RecentNarratives
                            .GroupBy(s => s.StringValue)
                            .OrderByDescending(s => IEnumerableExtensions.Count(s))
                            .Select(s => new RecentNarrative { StringValue = s.Key })
                            .ToArray();

            var recent = _recent;

            // The list opens unfiltered on the recent set.
            Narrative = recent;

            // Only DefaultNarrativeQuery results are kept, each replacing _standard entirely; the
            // visible list is rebuilt only when the note type or filter changes next.
            _app.Timesheet.TimesheetSubscription
                .Where(s => s is DefaultNarrativeQuery)
                .Subscribe(s =>
                {
                    var narratives = s as DefaultNarrativeQuery;
                    _standard = narratives.DefaultNarrative.Narratives.ToArray();
                })
                .DisposedBy(dispose);

            // The command parameter must be a NoteType, since the cast throws for anything else.
            NoteTypeSelected = RxnCommand.Create(noteType => PopulateNotesWith((NoteType)noteType));

            // No saving step is needed on leaving, because each edit was already published by the
            // EditorNotes reaction.
            DoneCommand = _publish.OnExecute(_ => _nav.Pop(false));

            // Copying the picked text into the editor sends it through the EditorNotes reaction,
            // so it is published just like typed text.
            NoteSelectedCommand = RxnCommand.Create(selected =>
            {
                EditorNotes = ((DefaultNarrative)selected).StringValue;
            });

            // Clearing goes out as a ClearNotes action and is handled by the reaction to that
            // action further down.
            ClearNotesCommand = _publish.OnExecute(new ClearNotes());

            // notes
            this.OnReactionTo(s => s.EditorNotes)
                .Do(s =>
                {
                    // Any edit other than text equal to Placeholder is published.
                    if (EditorNotes != Placeholder)
                    {
                        _publish(new NoteSelected() { Note = EditorNotes });
                    }
                })
                .Until(OnError)
                .DisposedBy(dispose);

            // filter
            this.OnReactionTo(s => s.NoteFilter)
                .UpdateUIWith(s =>
                {
                    // The list is rebuilt from the full source for the selected type before
                    // filtering, so narrowing never compounds: typing "tr" then "tra" filters the
                    // whole set both times.
                    switch (SelectedNoteType)
                    {
                        case NoteType.Recent:
                            {
                                var recent = _recent;
                                Narrative = recent;
                                break;
                            }
                        case NoteType.Standard:
                            // Until the standard lookup result arrives, _standard is null and an
                            // empty list is shown.
                            Narrative = _standard ?? new DefaultNarrative[0];
                            break;
                    }

                    Narrative = Narrative.Filter(NoteFilter, o => o.StringValue).ToArray();
                })
                .Until(OnError)
                .DisposedBy(dispose);

            this.OnReactionTo<ClearNotes>()
                .UpdateUIWith(_ =>
                {
                    ShouldFocus = true;
                    // An empty string differs from Placeholder, so the EditorNotes reaction
                    // publishes an empty note.
                    EditorNotes = "";
                })
                .Until(OnError)
                .DisposedBy(dispose);

            return dispose;
        }

        public override IObservable<IDisposable> ShowLongRunning()
        {
            // Starts the standard narrative lookup; its result returns through the
            // TimesheetSubscription handler set up in Show.
            _app.Timesheet.LookupDefaultNarratives();

            return base.ShowLongRunning();
        }

        /// <summary>
        /// With no argument the current selection is kept and its source and filter are applied
        /// again.
        /// </summary>
        void PopulateNotesWith(NoteType? type = null)
        {
            SelectedNoteType = type ?? SelectedNoteType;
            switch (SelectedNoteType)
            {
                case NoteType.Recent:
                {
                    var recent = _recent;
                    Narrative = recent;
                    break;
                }
                case NoteType.Standard:
                    Narrative = _standard ?? new DefaultNarrative[0];
                    break;
            }

            // A null, empty or whitespace filter leaves the full list for the selected type in
            // place.
            if (NoteFilter.IsNullOrWhitespace())
            {
                return;
            }

            Narrative = Narrative.Filter(NoteFilter, o => o.StringValue).ToArray();
        }

        /// <summary>
        /// Published with the editor text on each change of EditorNotes that isn't the placeholder.
        /// </summary>
        public class NoteSelected : IUserAction
        {
            public string Note { get; set; }
        }

        /// <summary>
        /// Carries no data; ClearNotesCommand publishes it and Show reacts by focusing and emptying
        /// the editor.
        /// </summary>
        public class ClearNotes : IUserAction
        {

        }
    }
}
