/*
 * Backs an editor page for one activity button. Configure copies an ActivityInfo from its Cfg into
 * bindable properties, and the user changes them through commands that push picker pages. The save
 * command writes those properties back into the same ActivityInfo object and returns a SaveAction
 * carrying it with its ArrayPosition. Show builds the commands and, through SetupReactions,
 * subscribes to the results the picker pages publish; most of those reactions pop the picker
 * before updating state. All subscriptions go into the CompositeDisposable that Show returns, so
 * disposing it stops them. Button colour is an index into AppConst.ActivityButtonColors that wraps
 * at both ends.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using BelvoVio.Common;
using BelvoVio.Component;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Timesheet;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Services;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Settings
{
    internal class ActivityButtonBuilderPageModel : RxnViewModel, IViewModelWithCfg<ActivityButtonBuilderPageModel.Cfg>
    {
        string _editorTitle;

        /// <summary>
        /// Every setter in this class follows the same pattern: it compares old and new values
        /// (ordinal for strings) and raises a property-change notice only when the value really
        /// changes, so bindings are not refreshed by repeated identical writes.
        /// </summary>
        public string EditorTitle
        {
            get => _editorTitle;
            set
            {
                if(string.Equals(_editorTitle, value, StringComparison.Ordinal))
                    return;
                _editorTitle = value;
                OnPropertyChanged();
            }
        }

        private string _timeslipNotes;

        public string TimeslipNotes
        {
            get => _timeslipNotes;
            private set
            {
                if (string.Equals(_timeslipNotes, value, StringComparison.Ordinal))
                    return;
                _timeslipNotes = value;
                OnPropertyChanged();
            }
        }

        private string _stringValue;

        public string StringValue
        {
            get => _stringValue;
            private set
            {
                if (string.Equals(_stringValue, value, StringComparison.Ordinal))
                    return;
                _stringValue = value;
                OnPropertyChanged();
            }
        }
        private string _color;

        public string Color
        {
            get => _color;
            private set
            {
                if (string.Equals(_color, value, StringComparison.Ordinal))
                    return;
                _color = value;
                OnPropertyChanged();
            }
        }
        private string _leftColor;

        public string LeftColor
        {
            get => _leftColor;
            private set
            {
                if (string.Equals(_leftColor, value, StringComparison.Ordinal))
                    return;
                _leftColor = value;
                OnPropertyChanged();
            }
        }
        private string _rightColor;

        public string RightColor
        {
            get => _rightColor;
            private set
            {
                if (string.Equals(_rightColor, value, StringComparison.Ordinal))
                    return;
                _rightColor = value;
                OnPropertyChanged();
            }
        }
        private string[] _activities;

        /// <summary>
        /// Holds the activity names used when UseActivityArray is on. The setter's Equals check is
        /// reference equality on arrays, so a new array with the same contents still raises a
        /// change notice.
        /// </summary>
        public string[] ActivitiesList
        {
            get => _activities;
            private set
            {
                if (Equals(ActivitiesList, value))
                    return;
                _activities = value;
                OnPropertyChanged();
            }
        }
        private string _activityIcon;


        public string ActivityIcon
        {
            get => _activityIcon;
            set
            {
                if (string.Equals(_activityIcon, value, StringComparison.Ordinal))
                    return;
                _activityIcon = value;
                OnPropertyChanged();
            }
        }
        private string _activitiesListString;

        /// <summary>
        /// A display copy of ActivitiesList, joined with ", ", so ["A", "B"] shows as "A, B". It is
        /// rebuilt by hand wherever ActivitiesList changes and must be kept in step with it.
        /// </summary>
        public string ActivitiesListString
        {
            get => _activitiesListString;
            private set
            {
                if (string.Equals(_activitiesListString, value, StringComparison.Ordinal))
                    return;
                _activitiesListString = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollectionFast<SelectActivityCellModel> _activityCells;
        public ObservableCollectionFast<SelectActivityCellModel> ActivityCells
        {
            get => _activityCells;
            private set
            {
                if (Equals(ActivityCells, value))
                    return;
                _activityCells = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Chooses which of the two activity fields the save writes: true stores ActivitiesList and
        /// clears Activity, false stores StringValue and clears Activities.
        /// </summary>
        bool _useActivityArray;

        public bool UseActivityArray
        {
            get => _useActivityArray;
            set
            {
                if (_useActivityArray == value)
                    return;
                _useActivityArray = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set once a note is chosen on the notes page; after that, picking an activity no longer
        /// overwrites TimeslipNotes with the activity name.
        /// </summary>
        bool _notesCustomised;

        public bool NotesCustomised
        {
            get => _notesCustomised;
            set
            {
                if (_notesCustomised == value)
                    return;
                _notesCustomised = value;
                OnPropertyChanged();
            }
        }

        bool _forClient;

        public bool ForClient
        {
            get => _forClient;
            set
            {
                if (_forClient == value)
                    return;
                _forClient = value;
                OnPropertyChanged();
            }
        }
        bool _isTimer;

        public bool IsTimer
        {
            get => _isTimer;
            set
            {
                if (_isTimer == value)
                    return;
                _isTimer = value;
                OnPropertyChanged();
            }
        }

        bool _forInfinity;


        /// <summary>
        /// Fixed in the constructor from the configured source system. The save only sets NoMatter
        /// when both this and ForClient are true.
        /// </summary>
        public bool ForInfinity
        {
            get => _forInfinity;
            set
            {
                if (_forInfinity == value)
                    return;
                _forInfinity = value;
                OnPropertyChanged();
            }
        }
        bool _canChangeTime;

        public bool CanChangeTime
        {
            get => _canChangeTime;
            set
            {
                if (_canChangeTime == value)
                    return;
                _canChangeTime = value;
                OnPropertyChanged();
            }
        }

        bool _canChangeNotes;

        public bool CanChangeNotes
        {
            get => _canChangeNotes;
            set
            {
                if (_canChangeNotes == value)
                    return;
                _canChangeNotes = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// When this is turned on, a reaction in Show clears IsTimer, and the save gives date range
        /// precedence over timer when picking the activity type.
        /// </summary>
        bool _useDateRange;

        public bool UseDateRange
        {
            get => _useDateRange;
            set
            {
                if (_useDateRange == value)
                    return;
                _useDateRange = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Derived from CurrentMatter, which is why the CurrentMatter setter raises a change notice
        /// for this name too. Returns "None" when there is no matter or its title is blank.
        /// </summary>
        public string MatterTitle
        {
            get
            {
                if (CurrentMatter != null && !CurrentMatter.Title.IsNullOrWhitespace())
                    return CurrentMatter.Title;

                return "None";
            }
        }
        MatterSummary _matter;
        public MatterSummary CurrentMatter
        {
            get => _matter;
            set
            {
                if (Equals(_matter, value))
                    return;
                _matter = value;
                OnPropertyChanged(nameof(MatterTitle));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ArrayPosition is copied from Cfg and passed back unchanged in SaveAction. ColorPosition
        /// indexes AppConst.ActivityButtonColors; it is -1 after Configure if Color is not in that
        /// array.
        /// </summary>
        public int ArrayPosition;
        public int ColorPosition;
        ActivityInfo _currentActivity;

        public ActivityInfo CurrentActivity
        {
            get => _currentActivity;
            private set
            {
                if (Equals(_currentActivity, value))
                    return;
                _currentActivity = value;
                OnPropertyChanged();
            }
        }

        TimeSpan _defaultDuration;

        /// <summary>
        /// Written by Configure and by the TimeSelected reaction, and each time TimeOrUnitsDisplay
        /// is recomputed from it. The save stores it only when its whole minutes differ from the
        /// app default.
        /// </summary>
        public TimeSpan DefaultDuration
        {
            get => _defaultDuration;
            private set
            {
                if (TimeSpan.Equals(_defaultDuration, value))
                    return;
                _defaultDuration = value;
                OnPropertyChanged();
            }
        }

        string _timeOrUnitsDisplay;

        /// <summary>
        /// The formatted form of DefaultDuration, either as units or as minutes depending on the
        /// app's TimeCaptureMode; both places that set it must use the same branch logic.
        /// </summary>
        public string TimeOrUnitsDisplay
        {
            get => _timeOrUnitsDisplay;
            private set
            {
                if (string.Equals(_timeOrUnitsDisplay, value, StringComparison.Ordinal))
                    return;
                _timeOrUnitsDisplay = value;
                OnPropertyChanged();
            }
        }

        bool _useTimeLabel;

        public bool UseTimeLabel
        {
            get => _useTimeLabel;
            set
            {
                if (_useTimeLabel == value)
                    return;
                _useTimeLabel = value;
                OnPropertyChanged();
            }
        }

        string _timeLabelText;

        public string TimeLabelText
        {
            get => _timeLabelText;
            set
            {
                if (string.Equals(_timeLabelText, value, StringComparison.Ordinal))
                    return;
                _timeLabelText = value;
                OnPropertyChanged();
            }
        }

        ICommand _saveCommand;

        public ICommand SaveCommand
        {
            get => _saveCommand;
            private set
            {
                if (Equals(_saveCommand, value))
                    return;
                _saveCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _matterCommand;

        public ICommand MatterCommand
        {
            get => _matterCommand;
            private set
            {
                if (Equals(_matterCommand, value))
                    return;
                _matterCommand = value;
                OnPropertyChanged();
            }
        }
        ICommand _activityCommand;

        public ICommand ActivityCommand
        {
            get => _activityCommand;
            private set
            {
                if (Equals(_activityCommand, value))
                    return;
                _activityCommand = value;
                OnPropertyChanged();
            }
        }
        ICommand _iconCommand;

        public ICommand IconCommand
        {
            get => _iconCommand;
            private set
            {
                if (Equals(_iconCommand, value))
                    return;
                _iconCommand = value;
                OnPropertyChanged();
            }
        }
        ICommand _changeColorCommand;

        public ICommand ChangeColorCommand
        {
            get => _changeColorCommand;
            private set
            {
                if (Equals(_changeColorCommand, value))
                    return;
                _changeColorCommand = value;
                OnPropertyChanged();
            }
        }
        ICommand _notesCommand;

        public ICommand NotesCommand
        {
            get => _notesCommand;
            private set
            {
                if (Equals(_notesCommand, value))
                    return;
                _notesCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _selectTimeCommand;

        public ICommand SelectTimeCommand
        {
            get => _selectTimeCommand;
            private set
            {
                if (Equals(_selectTimeCommand, value))
                    return;
                _selectTimeCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ForInfinity is worked out once here from the app settings and is not recomputed by
        /// Configure.
        /// </summary>
        public ActivityButtonBuilderPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            Icon = "DefinitelyNotAnIcon";
            ForInfinity = _app.Settings.SourceSystem == SourceSystems.VU_INFINITY;
        }

        /// <summary>
        /// Loads the editor from cfg. A NewActivity type gets a fresh ActivityInfo and ignores the
        /// supplied one, but DefaultDuration is still read from cfg.Activity rather than from
        /// CurrentActivity. The remaining fields are copied from CurrentActivity in turn.
        /// </summary>
        public void Configure(Cfg cfg)
        {
            if (cfg.Activity.Type == ActivityType.NewActivity)
            {
                CurrentActivity = new ActivityInfo();
            }
            else
            {
                CurrentActivity = cfg.Activity ?? new ActivityInfo();
            }

            // Only this flag is set from the type here; IsTimer comes from cfg.IsTimer further
            // down, not from the activity's type.
            if (cfg.Activity.Type == ActivityType.DateRange)
            {
                UseDateRange = true;
            }
            CanChangeNotes = CurrentActivity.CanChangeNotes;
            CanChangeTime = CurrentActivity.CanChangeTime;
            ActivityIcon = CurrentActivity.Icon;
            TimeslipNotes = CurrentActivity.Notes;
            StringValue = CurrentActivity.Activity;
            // When Activities is null the list falls back to a one-element array holding the
            // single Activity, so ActivitiesList is never null after this line.
            ActivitiesList = CurrentActivity.Activities ?? new[] {CurrentActivity.Activity};
            EditorTitle = CurrentActivity.Title;
            // An activity with no matter of its own falls back to the app's default matter.
            CurrentMatter = CurrentActivity.DefaultMatter ?? _app.Settings.DefaultMatter;
            ArrayPosition = cfg.ArrayPosition;
            ForClient = CurrentActivity.NoMatter;
            // A missing colour falls back to the first palette entry.
            Color = CurrentActivity.Color ?? AppConst.ActivityButtonColors[0];
            // The array mode is on only when Activities is non-null and has at least one entry; an
            // empty array selects single-activity mode.
            UseActivityArray = CurrentActivity.Activities != null && CurrentActivity.Activities.Length != 0;
            ActivitiesListString = string.Join(", ", ActivitiesList);
            UseTimeLabel = !CurrentActivity.TimeLabel.IsNullOrWhitespace();
            TimeLabelText = CurrentActivity.TimeLabel;
            
            // A null DefaultDuration on the activity means "use the app default", matching the
            // save, which writes null when the duration equals that default.
            DefaultDuration = cfg.Activity.DefaultDuration ?? TimeSpan.FromMinutes(_app.Settings.DefaultDurationMinutes);
            if (_app.Settings.TimeCaptureMode == TimeMode.Units)
            {
                TimeOrUnitsDisplay =
                    MinutesToString.ConvertUnitsToString(DefaultDuration,
                        _app.Settings.MinutesInUnit());
            }
            else
            {
                TimeOrUnitsDisplay =
                    MinutesToString.ConvertTotalMinsToString(DefaultDuration.TotalMinutes);
            }

            IsTimer = cfg.IsTimer;
            // If Color is not in the palette, IndexOf gives -1. With eight colours, Left then uses
            // PositiveOnlyMod(-2, 8) = 6 and Right uses PositiveOnlyMod(0, 8) = 0, so both
            // neighbours are still valid indexes.
            ColorPosition = Array.IndexOf(AppConst.ActivityButtonColors, Color);
            LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
            RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];
        }

        /// <summary>
        /// Builds the commands and subscriptions for this display of the page. The returned
        /// CompositeDisposable holds every reaction registered here and in SetupReactions, so
        /// disposing it ends them all.
        /// </summary>
        public override IDisposable Show()
        {
            var onHide = new CompositeDisposable();

            // Writes the edited properties back into CurrentActivity in place, then returns a
            // SaveAction with that same object and its ArrayPosition for the command to hand on.
            SaveCommand = _publish
                .OnExecute(a =>
                {
                    CurrentActivity.Title = EditorTitle;
                    CurrentActivity.Notes = TimeslipNotes;
                    CurrentActivity.Color = Color;
                    CurrentActivity.Icon = ActivityIcon;
                    CurrentActivity.DefaultMatter = CurrentMatter;
                    // Date range takes precedence over timer, and timer over a plain activity.
                    CurrentActivity.Type = UseDateRange ? ActivityType.DateRange : IsTimer ? ActivityType.Timer : ActivityType.Activity;
                    CurrentActivity.NoMatter = ForInfinity && ForClient;
                    CurrentActivity.CanChangeNotes = CanChangeNotes;
                    CurrentActivity.CanChangeTime = CanChangeTime;
                    // Compares whole minutes only: a duration of 90.5 minutes truncates to 90, so
                    // with a default of 90 it is stored as null and later falls back to the app
                    // default.
                    if ((int) DefaultDuration.TotalMinutes != _app.Settings.DefaultDurationMinutes)
                    {
                        CurrentActivity.DefaultDuration = DefaultDuration;
                    }
                    else
                    {
                        CurrentActivity.DefaultDuration = null;
                    }

                    // A disabled label is saved as an empty string rather than null; Configure
                    // treats both as no label.
                    if (UseTimeLabel)
                        CurrentActivity.TimeLabel = TimeLabelText;
                    else CurrentActivity.TimeLabel = "";

                    // Only one of Activity and Activities is kept, so the saved activity is never
                    // in both modes at once.
                    if (UseActivityArray)
                    {
                        CurrentActivity.Activity = null;
                        CurrentActivity.Activities = ActivitiesList;
                    }
                    else
                    {
                        CurrentActivity.Activities = null;
                        CurrentActivity.Activity = StringValue;
                        // A null single activity is replaced by the marker "#default#" before
                        // saving.
                        if(CurrentActivity.Activity == null)
                            CurrentActivity.Activity = "#default#";
                    }


                    return new SaveAction
                    {
                        Activity = CurrentActivity,
                        ArrayPosition = ArrayPosition
                    };
                });

            // Opens the activity picker in bulk or single mode to match UseActivityArray, passing
            // the current selection for that mode and null for the other.
            ActivityCommand = _publish.OnExecute(_ =>
            {
                string[] activities = null;
                string activity = null;

                if (UseActivityArray)
                {
                    activities = ActivitiesList;
                }
                else
                {
                    activity = StringValue;
                }
               return _nav.Push<SelectActivityPageModel, SelectActivityPageModel.Cfg>(
                            new SelectActivityPageModel.Cfg
                            {
                                BulkSelection = UseActivityArray,
                                SelectedActivities = activities,
                                SelectedActivity = activity
                            }   
                        );
            });
            // Keeps the date-range and timer options apart: switching date range on clears
            // IsTimer.
            this.OnReaction(x => x.UseDateRange)
                .UpdateUIWith(s =>
                {
                    if (s)
                    {
                        IsTimer = false;
                    }
                })
                .Until(OnError)
                .DisposedBy(onHide);

            // Opens the matter list in settings mode with the current file number preselected. The
            // placeholder DefaultMatter has Id -1.
            MatterCommand = _publish
                .OnExecute(_ =>
                {
                    return _nav.Push<MattersListTabbedPageModel,MattersListPageModel.Cfg>(new MattersListPageModel.Cfg
                    {
                        SelectedFileNumber = CurrentMatter?.FileNumber,
                        ForSettings = true,
                        DefaultMatter = new MatterSummary
                        {
                            Client = "No MatterSummary Selected",
                            Id = -1
                        }
                    });
                });

            // The picker receives the current colour so icons can be shown in it.
            IconCommand = _publish.OnExecute(_ =>
            {
                return _nav.Push<IconSelectionPageModel,IconSelectionPageModel.Cfg>(new IconSelectionPageModel.Cfg
                {
                    IconColor = Color
                });
            });

            NotesCommand = _publish.OnExecute(_ =>
            {
                return _nav.Push<NotesPageModel>();
            });

            // The time picker starts from the current DefaultDuration.
            SelectTimeCommand = _publish.OnExecute(_ =>
            {
                return _nav.Push<SelectTimePageModel,SelectTimePageModel.Cfg>(new SelectTimePageModel.Cfg
                {
                    BaseTime = DefaultDuration
                });
            });

            // The command parameter is parsed with Enum.Parse, which is case-sensitive by default,
            // so it must be exactly "Left" or "Right"; any other text throws ArgumentException.
            ChangeColorCommand = _publish.OnExecute((string direction) => new ChangeColor
            (
                direction: (Direction)Enum.Parse(typeof(Direction), direction)
            ));


            SetupReactions(onHide);
            return onHide;
        }


        /// <summary>
        /// Subscribes to the results published by the picker pages and to ChangeColor. Show calls
        /// this once per display, and every subscription is added to onHide.
        /// </summary>
        public void SetupReactions(CompositeDisposable onHide)
        {
            // Pops the time picker, then stores the chosen time and reformats it with the same
            // units-or-minutes rule as Configure.
            this.OnReactionTo<SelectTimePageModel.TimeSelected>()
                .Do(_=> _publish.Invoke(_nav.Pop()))
                .UpdateUIWith(selected =>
                {
                    DefaultDuration = selected.Time;
                    if (_app.Settings.TimeCaptureMode == TimeMode.Units)
                    {
                        TimeOrUnitsDisplay =
                            MinutesToString.ConvertUnitsToString(DefaultDuration,
                                _app.Settings.MinutesInUnit());
                    }
                    else
                    {
                        TimeOrUnitsDisplay =
                            MinutesToString.ConvertTotalMinsToString(DefaultDuration.TotalMinutes);
                    }

                })

                .Until(OnError)
                .DisposedBy(onHide);

            // Steps the colour one place left or right, wrapping around the palette. For example,
            // with eight colours, moving right from 7 gives 0 and moving left from 0 gives 7. The
            // two neighbours are then recomputed the same way.
            this.OnReactionTo<ChangeColor>()
                .UpdateUIWith(action =>
                {
                    ColorPosition = action.Direction == Direction.Right
                        ? PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)
                        : PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length);
                    Color = AppConst.ActivityButtonColors[ColorPosition];

                    LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
                    RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];
                })
                .Until(OnError)
                .DisposedBy(onHide);




            // Pops the matter list and takes the chosen matter; the CurrentMatter setter also
            // refreshes MatterTitle.
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Do(_=> _publish.Invoke(_nav.Pop()))
                .UpdateUIWith(action =>
                {
                    CurrentMatter = action.Matter;
                })

                .Until(OnError)
                .DisposedBy(onHide);


            // A single pick replaces StringValue. If ActivitiesList is empty, the pick is also
            // added there, so array mode is not left with nothing. Notes copy the activity name
            // only while the user has not chosen a note and the app setting allows it.
            this.OnReactionTo<SelectActivityPageModel.ActivitySelected>()
                .Do(_ => _publish.Invoke(_nav.Pop()))
                .UpdateUIWith(action =>
                {
                    if (ActivitiesList.Length == 0)
                    {
                        ActivitiesList = ActivitiesList.Concat(new[] {action.Activity.StringValue}).ToArray();
                    }
                    StringValue = action.Activity.StringValue;
                    ActivitiesListString = string.Join(", ", ActivitiesList);
                    if (NotesCustomised == false && _app.Settings.CopyActivityAsNote)
                    {
                        TimeslipNotes = action.Activity.StringValue;
                    }
                })
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<SelectActivityPageModel.ActivityListSelected>()
                .Do(_ => _publish.Invoke(_nav.Pop()))
                .UpdateUIWith(action =>
                {
                    // Drops null or blank names from the bulk selection before storing it.
                    ActivitiesList = action.Activities
                        .Where(s => s.IsNullOrWhitespace() == false || s == "No Activity Selected")
                        .ToArray();
                    ActivitiesListString = string.Join(", ", ActivitiesList);
                })
                .Until(OnError)
                .DisposedBy(onHide);

            // Unlike the other picker reactions, this one does not pop the navigation stack.
            // Marking NotesCustomised stops later activity picks from overwriting the note.
            this.OnReactionTo<NotesPageModel.NoteSelected>()
                .UpdateUIWith(action =>
                {
                    TimeslipNotes = action.Note;
                    NotesCustomised = true;
                })
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<IconSelectionPageModel.IconSelected>()
                .Do(_ => _publish.Invoke(_nav.Pop()))
                .UpdateUIWith(action =>
                {
                    ActivityIcon = action.Icon;
                })
                .Until(OnError)
                .DisposedBy(onHide);
        }
        
        /// <summary>
        /// Modulo that always lands in 0 to m-1 for positive m, even for negative x. For example, x
        /// = -1 and m = 8 gives (-1 + 8) % 8 = 7, while plain -1 % 8 would be -1. An m of zero
        /// throws DivideByZeroException.
        /// </summary>
        public int PositiveOnlyMod(int x, int m)
        {
            return (x % m + m) % m;
        }

        /// <summary>
        /// Published by ChangeColorCommand and handled in SetupReactions to step through the
        /// palette.
        /// </summary>
        public class ChangeColor : IUserAction
        {
            public Direction Direction;

            public ChangeColor(Direction direction)
            {
                Direction = direction;
            }
        }

        /// <summary>
        /// Result of the save command: the edited ActivityInfo (the same object the page edited)
        /// and the slot index it came from.
        /// </summary>
        public class SaveAction : IAction
        {
            public int ArrayPosition;

            public ActivityInfo Activity;
        }



        /// <summary>
        /// Input to Configure. Activity must be non-null, since its Type is read before any null
        /// fallback. IsTimer defaults to false.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public ActivityInfo Activity;
            public int ArrayPosition;
            public bool IsTimer = false;
        }

        /// <summary>
        /// Its names are the exact strings ChangeColorCommand accepts as a parameter.
        /// </summary>
        public enum Direction
        {
            Left,
            Right

        }
    }
}
