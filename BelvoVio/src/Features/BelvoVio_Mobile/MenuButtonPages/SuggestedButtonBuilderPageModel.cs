/*
 * Backs a page for building a new button: Configure seeds title, notes, icon, colour, matter,
 * duration and timer flag from a MenuButton, and Show wires commands that push picker pages or
 * step the colour. Picker pages answer through reactions set up in SetupReactions. Most of these
 * reactions publish a pop to close the picker, then write the chosen value into the matching
 * property, whose setter raises a change notification for the UI. Configure must run before Show,
 * since the commands read CurrentActivity and ColorPosition. Saving copies the edited values onto
 * CurrentActivity, appends it to the settings list for the current app type, and pops this page.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Common;
using BelvoVio.Component;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Timesheet;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.App;
using MelnoMex.Interfaces.Client.Events;


namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    #region Full code documentation
    /**
     <summary>
     <para>The model includes the data required across the SuggestedButtonBuilder UI, including:</para>
     <para>Title, notes, icon, colours, duration, timer and matter.</para>
     </summary>
     */
    #endregion Full code documentation
    class SuggestedButtonBuilderPageModel : RxnViewModel, IViewModelWithCfg<SuggestedButtonBuilderPageModel.Cfg>
    {
        private string _editorTitle;
        private string _timeslipNotes;
        private string _stringValue;
        private string _color;
        private string _leftColor;
        private string _rightColor;
        private string _activityIcon;
        private ObservableCollectionFast<SelectActivityCellModel> _activityCells;
        /// <summary>
        /// Set once a note is picked on the notes page; while it is false, choosing an activity
        /// also overwrites TimeslipNotes with that activity's text.
        /// </summary>
        private bool _notesCustomised;
        private bool _isTimer;

        public int ArrayPosition;
        /// <summary>
        /// Index of Color within AppConst.ActivityButtonColors; LeftColor and RightColor are the
        /// entries on either side of it, wrapping around at both ends of the palette.
        /// </summary>
        public int ColorPosition;

        private MatterSummary _currentMatter;
        private ActivityInfo _currentActivity;
        /// <summary>
        /// Kept as a TimeSpan but shown through TimeOrUnitsDisplay, which is rebuilt whenever the
        /// duration is set in Configure or by the time picker.
        /// </summary>
        private TimeSpan _defaultDuration;
        private string _timeOrUnitsDisplay;
        /// <summary>
        /// The command properties are assigned afresh on every Show and raise change notifications,
        /// so bindings pick up the rebuilt instances.
        /// </summary>
        private ICommand _saveCommand;
        private ICommand _cancelCommand;
        private ICommand _matterCommand;
        private ICommand _activityCommand;
        private ICommand _iconCommand;
        private ICommand _changeColorCommand;
        private ICommand _notesCommand;
        private ICommand _selectTimeCommand;


        #region Fields
        /// <summary>
        /// Basic string for the _editorTitle
        /// </summary>
        public string EditorTitle
        {
            get
            {
                return _editorTitle;
            }

            set
            {
                // Ordinal case-insensitive compare, used by every string property in this class: a
                // value differing only in letter case, such as "call" after "Call", is neither
                // stored nor notified.
                if (string.Equals(_editorTitle, value, StringComparison.OrdinalIgnoreCase)) return;
                _editorTitle = value;
                OnPropertyChanged(nameof(EditorTitle));
            }
        }
        /// <summary>
        /// Basic string for _timeslipNotes
        /// </summary>
        public string TimeslipNotes
        {
            get
            {
                return _timeslipNotes;
            }

            private set
            {
                if (string.Equals(_timeslipNotes, value, StringComparison.OrdinalIgnoreCase)) return;
                _timeslipNotes = value;
                OnPropertyChanged(nameof(TimeslipNotes));
            }
        }

        /// <summary>
        /// Basic string for _stringValue
        /// </summary>
        public string StringValue
        {
            get
            {
                return _stringValue;
            }

            private set
            {
                if (string.Equals(_stringValue, value, StringComparison.OrdinalIgnoreCase)) return;
                _stringValue = value;
                OnPropertyChanged(nameof(StringValue));
            }
        }

        /// <summary>
        /// Basic string for _color
        /// </summary>
        public string Color
        {
            get
            {
                return _color;
            }

            private set
            {
                if (string.Equals(_color, value, StringComparison.OrdinalIgnoreCase)) return;
                _color = value;
                OnPropertyChanged(nameof(Color));
            }
        }

        /// <summary>
        /// Basic string for _leftColor
        /// </summary>
        public string LeftColor
        {
            get
            {
                return _leftColor;
            }

            private set
            {
                if (string.Equals(_leftColor, value, StringComparison.OrdinalIgnoreCase)) return;
                _leftColor = value;
                OnPropertyChanged(nameof(LeftColor));
            }
        }

        /// <summary>
        /// Basic string for _rightColor
        /// </summary>
        public string RightColor
        {
            get
            {
                return _rightColor;
            }

            private set
            {
                if (string.Equals(_rightColor, value, StringComparison.OrdinalIgnoreCase)) return;
                _rightColor = value;
                OnPropertyChanged(nameof(RightColor));
            }
        }

        /// <summary>
        /// Basic string for _activityIcon
        /// </summary>
        public string ActivityIcon
        {
            get
            {
                return _activityIcon;
            }

            set
            {
                if (string.Equals(_activityIcon, value, StringComparison.OrdinalIgnoreCase)) return;
                _activityIcon = value;
                OnPropertyChanged(nameof(ActivityIcon));
            }
        }

        /// <summary>
        /// Holds the ActivityCells that will be stored for choosing an associated activity
        /// </summary>
        public ObservableCollectionFast<SelectActivityCellModel> ActivityCells
        {
            get
            {
                return _activityCells;
            }

            private set
            {
                if (Equals(ActivityCells, value)) return;
                _activityCells = value;
                OnPropertyChanged(nameof(ActivityCells));
            }
        }

        /// <summary>
        /// Is set to true, if for e.g. notes are customised.
        /// </summary>
        public bool NotesCustomised
        {
            get
            {
                return _notesCustomised;
            }

            set
            {
                if (_notesCustomised == value) return;
                _notesCustomised = value;
                OnPropertyChanged(nameof(NotesCustomised));
            }
        }

        /// <summary>
        /// Is set to true, if the activity timer button is set.
        /// </summary>
        public bool IsTimer
        {
            get
            {
                return _isTimer;
            }

            set
            {
                if (_isTimer == value) return;
                _isTimer = value;
                OnPropertyChanged(nameof(IsTimer));
            }
        }

        /// <summary>
        /// Retrieves the current Matter Title
        /// </summary>
        public string MatterTitle
        {
            get
            {
                // Falls back to the literal "None" when no matter is set or its title is null,
                // empty or whitespace.
                return CurrentMatter != null && !CurrentMatter.Title.IsNullOrWhitespace() ? CurrentMatter.Title : "None";
            }
        }

        /// <summary>
        /// Holds the value of the CurrentMatter
        /// </summary>
        public MatterSummary CurrentMatter
        {
            get
            {
                return _currentMatter;
            }

            set
            {
                if (Equals(_currentMatter, value)) return;
                _currentMatter = value;
                // MatterTitle is computed from CurrentMatter, so its change is raised here too;
                // without it the bound title would keep showing the previous matter.
                OnPropertyChanged(nameof(MatterTitle));
                OnPropertyChanged(nameof(CurrentMatter));
            }
        }

        /// <summary>
        /// Holds the value of the CurrentActivity
        /// </summary>
        public ActivityInfo CurrentActivity
        {
            get
            {
                return _currentActivity;
            }

            private set
            {
                if (Equals(_currentActivity, value)) return;
                _currentActivity = value;
                OnPropertyChanged(nameof(CurrentActivity));
            }
        }

        /// <summary>
        /// Holds the value of the DefaultDuration to capture
        /// </summary>
        public TimeSpan DefaultDuration
        {
            get
            {
                return _defaultDuration;
            }
            private set
            {
                if (_defaultDuration.Equals(value)) return;
                _defaultDuration = value;
                OnPropertyChanged(nameof(DefaultDuration));
            }
        }

        /// <summary>
        /// Holds the value of the TimeOrUnitsDisplay
        /// </summary>
        public string TimeOrUnitsDisplay
        {
            get
            {
                return _timeOrUnitsDisplay;
            }
            private set
            {
                if (string.Equals(_timeOrUnitsDisplay, value, StringComparison.OrdinalIgnoreCase)) return;
                _timeOrUnitsDisplay = value;
                OnPropertyChanged(nameof(TimeOrUnitsDisplay));
            }
        }
        #endregion Fields

        #region ICommands
        /// <summary>
        /// Holds the value for the SaveCommand
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }
            private set
            {
                if (Equals(_saveCommand, value)) return;
                _saveCommand = value;
                OnPropertyChanged(nameof(SaveCommand));
            }
        }
        /// <summary>
        /// Holds the value for the CancelCommand
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
            private set
            {
                if (Equals(_cancelCommand, value)) return;
                _cancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }

        /// <summary>
        /// Holds the value for the MatterCommand
        /// </summary>
        public ICommand MatterCommand
        {
            get
            {
                return _matterCommand;
            }
            private set
            {
                if (Equals(_matterCommand, value)) return;
                _matterCommand = value;
                OnPropertyChanged(nameof(MatterCommand));
            }
        }

        /// <summary>
        /// Holds the value for the ActivityCommand
        /// </summary>
        public ICommand ActivityCommand
        {
            get
            {
                return _activityCommand;
            }
            private set
            {
                if (Equals(_activityCommand, value)) return;
                _activityCommand = value;
                OnPropertyChanged(nameof(ActivityCommand));
            }
        }

        /// <summary>
        /// Holds the value for the IconCommand
        /// </summary>
        public ICommand IconCommand
        {
            get
            {
                return _iconCommand;
            }
            private set
            {
                if (Equals(_iconCommand, value)) return;
                _iconCommand = value;
                OnPropertyChanged(nameof(IconCommand));
            }
        }

        /// <summary>
        /// Holds the value for the ChangeColorCommand
        /// </summary>
        public ICommand ChangeColorCommand
        {
            get
            {
                return _changeColorCommand;
            }
            private set
            {
                if (Equals(_changeColorCommand, value)) return;
                _changeColorCommand = value;
                OnPropertyChanged(nameof(ChangeColorCommand));
            }
        }

        /// <summary>
        /// Holds the value of the NotesCommand
        /// </summary>
        public ICommand NotesCommand
        {
            get
            {
                return _notesCommand;
            }
            private set
            {
                if (Equals(_notesCommand, value)) return;
                _notesCommand = value;
                OnPropertyChanged(nameof(NotesCommand));
            }
        }

        /// <summary>
        /// Holds the value of the SelectTimeCommand
        /// </summary>
        public ICommand SelectTimeCommand
        {
            get
            {
                return _selectTimeCommand;
            }
            private set
            {
                if (Equals(_selectTimeCommand, value)) return;
                _selectTimeCommand = value;
                OnPropertyChanged(nameof(SelectTimeCommand));
            }
        }
        #endregion ICommands

        #region Constructor
        /// <summary>
        /// Parametrised constructor class which accepts instances of the page as input.
        /// We detail base settings, such as default icon
        /// </summary>
        /// <param name="app">The AppController instance</param>
        /// <param name="nav">The NavigationController instance</param>
        public SuggestedButtonBuilderPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            Icon = "DefinitelyNotAnIcon";
        }
        /// <summary>
        /// Gets the SuggestedButtonBuilderPageModel instance and sets the object.
        /// We detail below the properties, which include title. timeslip, string value, color, activity icons,
        /// matters, see below.
        /// </summary>
        /// <param name="cfg"></param>
        ///
        public void Configure(SuggestedButtonBuilderPageModel.Cfg cfg)
        {
            // cfg and cfg.Button must be non-null. A button without ActivityInfo starts from an
            // empty ActivityInfo, so the reads below and the Save command do not meet a null
            // CurrentActivity.
            CurrentActivity = cfg.Button.ActivityInfo ?? new ActivityInfo();
            ActivityIcon = cfg.Button.Icon;
            TimeslipNotes = CurrentActivity.Notes;
            StringValue = CurrentActivity.Activity;
            EditorTitle = cfg.Button.Title;
            // The activity's own matter wins; otherwise the settings matter is used, which may
            // itself be null, in which case MatterTitle shows "None".
            CurrentMatter = CurrentActivity.DefaultMatter ?? _app.Settings.DefaultMatter;
            // A button with no colour gets the first entry of the palette.
            Color = cfg.Button.Color ?? AppConst.ActivityButtonColors[0];
            // Duration comes from the activity, else from the settings minutes, and an explicit
            // zero from the activity is replaced by the settings value too. Example: activity
            // duration null with settings 30 gives 30 minutes, and an activity duration of 0 also
            // gives 30.
            DefaultDuration = CurrentActivity.DefaultDuration ?? TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes);
            if (DefaultDuration == TimeSpan.Zero)
                DefaultDuration = TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes);

            // Units mode shows the duration as a count of units of MinutesInUnit() minutes;
            // otherwise it shows total minutes. The same branch is repeated in the TimeSelected
            // reaction, so the two must stay in step.
            if (_app.Settings.TimeCaptureMode == TimeMode.Units)
                TimeOrUnitsDisplay = MinutesToString.ConvertUnitsToString(DefaultDuration, _app.Settings.MinutesInUnit());
            else
                TimeOrUnitsDisplay = MinutesToString.ConvertTotalMinsToString(DefaultDuration.TotalMinutes);
            // Only the Timer button type turns the flag on; Save maps it back to
            // ActivityType.Timer and MenuButtonType.Timer.
            IsTimer = cfg.Button.Type == MenuButtonType.Timer;

            // Array.IndexOf uses ordinary case-sensitive string equality, so a Color not found in
            // the palette gives -1. With 5 colours, that makes RightColor index 0 and LeftColor
            // index 3 through PositiveOnlyMod.
            ColorPosition = Array.IndexOf(AppConst.ActivityButtonColors, Color);
            // Neighbours wrap around: at index 0 of a 5-colour palette, LeftColor is index 4 and
            // RightColor is index 1.
            LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
            RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];

        }
        #endregion Constructor

        #region Finalizer
        /// <summary>
        /// This class determines the commands used and the event published for when a viewing page is opened.
        /// This class is used in conjunction with SetupReactions() and ICommands.
        /// We ensure that all items required to perform this functionality are made prior to allowing the user to take action on the UI.
        /// </summary>
        /// <returns>A CompositeDisposable when a ViewingPage is shown to the user, highlighting all IDisposable properties</returns>
        public override IDisposable Show()
        {
            // Collects the reaction subscriptions. The caller disposes it when the page hides,
            // which ends every reaction registered in SetupReactions.
            var disposer = new CompositeDisposable();

            // Each lambda returns the action that the command passes on for publishing. Here that
            // action is a pop back to the previous page, made after the edits are stored.
            SaveCommand = _publish.OnExecute<NavigationAction>(_ =>
            {
                // Writes the edited values into CurrentActivity itself; when the button came with
                // an ActivityInfo, that same object is changed.
                CurrentActivity.Title = EditorTitle;
                CurrentActivity.Notes = TimeslipNotes;
                CurrentActivity.Color = Color;
                CurrentActivity.Icon = ActivityIcon;
                CurrentActivity.DefaultMatter = CurrentMatter;
                CurrentActivity.Type = IsTimer ? ActivityType.Timer : ActivityType.Activity;
                // The duration is written only when it differs from the settings default and is
                // non-zero. Otherwise it is cleared, so the activity follows the settings default.
                // The (int) cast drops any fraction, so 30.5 minutes compares equal to a default of
                // 30.
                if ((int)DefaultDuration.TotalMinutes != _app.Settings.DefaultDurationMinutes && DefaultDuration != TimeSpan.Zero)
                    CurrentActivity.DefaultDuration = DefaultDuration;
                else
                    CurrentActivity.DefaultDuration = null;

                // Clears any activity list on the saved entry, so it carries only the single
                // Activity string set next.
                CurrentActivity.Activities = null;

                CurrentActivity.Activity = StringValue;

                // When neither the source activity nor the picker supplied an activity,
                // StringValue is null and the saved activity gets the marker "#default#" instead.
                if (CurrentActivity.Activity == null) CurrentActivity.Activity = "#default#";

                // Mobile builds append a MenuButton wrapping the activity to MenuButtons, and Time
                // builds append the activity itself to ActivityButtons. Arrays cannot grow, so
                // each branch copies to a list, adds, and assigns a new array back. Saving appends
                // rather than replaces, so saving twice adds two entries.
                if (AppConst.AppVersion == AppType.Mobile)
                {
                    var buttons = _app.Settings.MenuButtons.ToList();
                    buttons.Add(new MenuButton(CurrentActivity) { Type = IsTimer ? MenuButtonType.Timer : MenuButtonType.Timeslip });
                    _app.Settings.MenuButtons = buttons.ToArray();
                }
                if (AppConst.AppVersion == AppType.Time)
                {
                    var activityInfos = _app.Settings.ActivityButtons.ToList();
                    activityInfos.Add(CurrentActivity);
                    _app.Settings.ActivityButtons = activityInfos.ToArray();
                }


                return _nav.Pop();
            });

            CancelCommand = _publish.OnExecute<NavigationAction>(_ =>
            {
                return _nav.Pop();
            });

            // Passes the current activity string so the picker can preselect it; the choice comes
            // back through the ActivitySelected reaction.
            ActivityCommand = _publish.OnExecute<NavigationAction>(_ =>
            {
                var current = StringValue;

                return _nav.Push<SelectActivityPageModel,SelectActivityPageModel.Cfg>(new SelectActivityPageModel.Cfg() { BulkSelection = false, SelectedActivity = current });
            });

            MatterCommand = _publish.OnExecute<NavigationAction>(_ =>
            {
                // As in ActivityButtonBuilderPageModel: the current file is preselected and a "none"
                // entry with Id -1 heads the list.
                return _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg() { SelectedFileNumber = CurrentMatter?.FileNumber, ForSettings = true, DefaultMatter = new MatterSummary { Client = "No MatterSummary Selected", Id = -1 } });
            });

            IconCommand = _publish.OnExecute<NavigationAction>(_ =>
            {
                // The icon picker is given the current Color as IconColor; its choice comes back
                // through IconSelected.
                return _nav.Push<IconSelectionPageModel, IconSelectionPageModel.Cfg>(new IconSelectionPageModel.Cfg() { IconColor = Color });
            });

            NotesCommand = _publish.OnExecute<NavigationAction>(_ =>
            {
                // The notes page is pushed without configuration; its NoteSelected reply sets the
                // notes and marks them customised.
                return _nav.Push<NotesPageModel>();
            });

            SelectTimeCommand = _publish.OnExecute<NavigationAction>(_ =>
            {
                // Opens the time picker at the current duration; TimeSelected writes the new one
                // back.
                return _nav.Push<SelectTimePageModel, SelectTimePageModel.Cfg>(new SelectTimePageModel.Cfg()
                {
                    BaseTime = DefaultDuration
                });
            });

            ChangeColorCommand = _publish.OnExecute<string, ActivityButtonBuilderPageModel.ChangeColor>((direction) =>
            {
                // The command parameter must name a Direction member, such as "Left" or "Right".
                // Enum.Parse is case-sensitive here and throws ArgumentException for any other
                // string, and ArgumentNullException for null.
                return new ActivityButtonBuilderPageModel.ChangeColor((ActivityButtonBuilderPageModel.Direction)Enum.Parse(typeof(ActivityButtonBuilderPageModel.Direction), direction));
            });

            // Reactions are set up after the commands and tied to the same disposer that Show
            // returns.
            SetupReactions(disposer);
            return disposer;
        }
        /// <summary>
        /// This class handles all the reactions made across the UI view.
        /// UpdateUIWith(), is how we display many properties.
        /// </summary>
        /// <param name="onHide">A composite disposable in this model.</param>
        ///
        /// 

        public void SetupReactions(CompositeDisposable onHide)
        {
            // The picker replies handled below first publish a pop to close the picker, then apply
            // the value through UpdateUIWith; Until(OnError) ends a stream on error and DisposedBy
            // ties it to onHide.
            this.OnReactionTo<SelectTimePageModel.TimeSelected>()
                .Do(_ =>
                {
                    _publish(_nav.Pop());
                })
                .UpdateUIWith(selected =>
                {
                    DefaultDuration = selected.Time;

                    if (_app.Settings.TimeCaptureMode == TimeMode.Units)
                        TimeOrUnitsDisplay = MinutesToString.ConvertUnitsToString(DefaultDuration, _app.Settings.MinutesInUnit());
                    else
                        TimeOrUnitsDisplay = MinutesToString.ConvertTotalMinsToString(DefaultDuration.TotalMinutes);
                })
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<ActivityButtonBuilderPageModel.ChangeColor>().UpdateUIWith(action =>
            {
                // Steps one place with wrap-around: with 5 colours, Right from 4 gives 0 and Left
                // from 0 gives 4. If Configure left ColorPosition at -1, Right gives 0 and Left
                // gives 3.
                ColorPosition = action.Direction == ActivityButtonBuilderPageModel.Direction.Right ? PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length) : PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length);
                Color = AppConst.ActivityButtonColors[ColorPosition];

                LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
                RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];
            }).Until(OnError).DisposedBy(onHide);

            this.OnReactionTo<SelectActivityPageModel.ActivitySelected>()
                .Do(_ =>
                {
                    _publish(_nav.Pop());
                })
                .UpdateUIWith(action =>
                {
                    StringValue = action.Activity.StringValue;
                    // Notes follow the chosen activity only until a note has been picked; once
                    // NoteSelected sets NotesCustomised they are kept.
                    if (!NotesCustomised)
                        TimeslipNotes = action.Activity.StringValue;
                })
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Do(_ => _publish(_nav.Pop()))
                .UpdateUIWith(action => CurrentMatter = action.Matter)
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<NotesPageModel.NoteSelected>().UpdateUIWith(action =>
            {
                // Sets the notes and locks them against later activity choices.
                TimeslipNotes = action.Note;
                NotesCustomised = true;

            }).Until(OnError).DisposedBy(onHide);

            this.OnReactionTo<IconSelectionPageModel.IconSelected>()
                .Do(_ =>
                {
                    _publish(_nav.Pop());
                })
                .UpdateUIWith(action =>
                {
                    ActivityIcon = action.Icon;
                })
                .Until(OnError)
                .DisposedBy(onHide);
        }
        #endregion Finalizer

        /// <summary>
        /// Remainder that is never negative for positive m, unlike C#'s %, which keeps the sign of
        /// x: (-1 % 5 + 5) % 5 = 4 and (7 % 5 + 5) % 5 = 2. An m of zero throws
        /// DivideByZeroException.
        /// </summary>
        public int PositiveOnlyMod(int x, int m)
        {
            return (x % m + m) % m;
        }
        #region Classes

        public class ChangeColor : IUserAction
        {
            public Direction Direction;

            public ChangeColor(Direction direction)
            {
                Direction = direction;
            }
        }
        /// <summary>
        /// Carries the MenuButton whose ActivityInfo, Icon, Title, Color and Type seed the page in
        /// Configure; Button must not be null.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public MenuButton Button;
        }

        public class SaveAction : IAction
        {
            public int ArrayPosition;
            public ActivityInfo Activity;
        }
        #endregion Classes
        #region Enum
        public enum Direction { Left, Right }
        #endregion Enum
    }

}
