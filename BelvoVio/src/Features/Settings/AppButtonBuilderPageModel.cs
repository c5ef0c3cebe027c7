/*
 * Edits one MenuButton and its ActivityInfo through copies of their values held in bindable
 * properties. Configure loads those values from the Cfg, and Show builds the commands and
 * subscribes the reactions. The save command writes the values back onto the same button and
 * activity objects, then returns them in a SaveAction with the slot index. The activity, matter,
 * icon and notes pickers are pushed pages whose picks return as actions handled in SetupReactions.
 * Configure must run before any command executes, because save writes into CurrentActivity and
 * CurrentButton.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using BelvoVio.Common;
using BelvoVio.Component;
using BelvoVio.Features.Apps;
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
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;

namespace BelvoVio.Features.Settings
{
    /// <summary>
    /// Builds an External_App home button: the app it opens, its look, and the timeslip that is
    /// offered on returning from the app (activity, matter and notes).
    /// </summary>
    public class AppButtonBuilderPageModel : RxnViewModel, IViewModelWithCfg<AppButtonBuilderPageModel.Cfg>
    {
        /// <summary>
        /// Title being edited; save writes it to both the activity and the button.
        /// </summary>
        string _editorTitle;

        public string EditorTitle
        {
            get => _editorTitle;
            set
            {
                if (string.Equals(_editorTitle, value, StringComparison.Ordinal))
                    return;
                _editorTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by a note pick, and also by an activity pick while NotesCustomised is false and the
        /// CopyActivityAsNote setting is on; saved as the activity's Notes.
        /// </summary>
        string _timeslipNotes;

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

        /// <summary>
        /// The single activity chosen; saved as Activity when UseActivityArray is false, with null
        /// saved as "#default#".
        /// </summary>
        string _stringValue;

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

        string _color;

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

        /// <summary>
        /// Palette neighbours of Color, shown beside it; they are recomputed together with Color on
        /// every step.
        /// </summary>
        string _leftColor;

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

        string _rightColor;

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

        /// <summary>
        /// Set from the button by Configure and from the icon picker; save writes it to both the
        /// activity and the button.
        /// </summary>
        string _activityIcon;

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

        /// <summary>
        /// Never null after Configure: a button without an Activities array starts with a one-item
        /// array holding its single Activity, which may itself be null.
        /// </summary>
        string[] _activitiesList;

        public string[] ActivitiesList
        {
            get => _activitiesList;
            private set
            {
                // Arrays compare by reference, so a new array with the same items still raises
                // PropertyChanged.
                if (Equals(ActivitiesList, value))
                    return;
                _activitiesList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Display text for ActivitiesList, kept in step by hand wherever the list changes; for
        /// example, Call and Email give "Call, Email".
        /// </summary>
        string _activitiesListString;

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

        /// <summary>
        /// Changed only by the app sheet; enum values compare by value, so picking the current app
        /// again raises nothing.
        /// </summary>
        ExternalAppType _currentApp;

        public ExternalAppType CurrentApp
        {
            get => _currentApp;
            private set
            {
                if (_currentApp == value)
                    return;
                _currentApp = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Selects which of Activity or Activities save keeps, and whether the activity picker
        /// opens in bulk mode.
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
        /// Starts false for every page model, even for a button whose saved notes were customised,
        /// and nothing in this class sets it back to false.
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

        /// <summary>
        /// Reaches the saved NoMatter only when ForInfinity is also true.
        /// </summary>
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

        bool _forInfinity;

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

        /// <summary>
        /// Copied from the activity and back to it unchanged; this class does not otherwise act on
        /// it.
        /// </summary>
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

        public string MatterTitle => CurrentMatter != null && !CurrentMatter.Title.IsNullOrWhitespace() ? CurrentMatter.Title : "None";

        MatterSummary _currentMatter;

        public MatterSummary CurrentMatter
        {
            get => _currentMatter;
            set
            {
                if (Equals(_currentMatter, value))
                    return;
                _currentMatter = value;
                // MatterTitle has no field of its own, so its change is raised here together with
                // the matter's; a null matter or a blank title shows as "None".
                OnPropertyChanged(nameof(MatterTitle));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Slot index from the Cfg, used only to be passed back in SaveAction.
        /// </summary>
        public int ArrayPosition;
        /// <summary>
        /// Index of Color in AppConst.ActivityButtonColors, or -1 when Color is not in the palette;
        /// the wrapping arithmetic brings -1 back into range.
        /// </summary>
        public int ColorPosition;

        public MenuButton CurrentButton { get; private set; }
        /// <summary>
        /// The button's own ActivityInfo or a new one; save writes all edited values into this
        /// object.
        /// </summary>
        public ActivityInfo CurrentActivity { get; private set; }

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

        ICommand _selectAppCommand;

        public ICommand SelectAppCommand
        {
            get => _selectAppCommand;
            private set
            {
                if (Equals(_selectAppCommand, value))
                    return;
                _selectAppCommand = value;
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

        public AppButtonBuilderPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            Icon = "DefinitelyNotAnIcon";
            // The client-only option applies only when the source system is VU_INFINITY.
            ForInfinity = _app.Settings.SourceSystem == SourceSystems.VU_INFINITY;
        }

        public void Configure(Cfg cfg)
        {
            // The "Add New" placeholder starts a fresh button; an existing one is edited in place.
            CurrentButton = cfg.Activity == null || cfg.Activity.Type == MenuButtonType.NewButton ? new MenuButton() : cfg.Activity;
            // A button without ActivityInfo gets a new one here, which save then attaches to the
            // button.
            CurrentActivity = CurrentButton.ActivityInfo ?? new ActivityInfo();
            ArrayPosition = cfg.ArrayPosition;

            EditorTitle = CurrentButton.Title;
            ActivityIcon = CurrentButton.Icon;
            // A button without a colour starts on the first palette colour.
            Color = CurrentButton.Color ?? AppConst.ActivityButtonColors[0];
            CurrentApp = CurrentButton.App;

            CanChangeNotes = CurrentActivity.CanChangeNotes;
            CanChangeTime = CurrentActivity.CanChangeTime;
            TimeslipNotes = CurrentActivity.Notes;
            StringValue = CurrentActivity.Activity;
            ActivitiesList = CurrentActivity.Activities ?? new[] {CurrentActivity.Activity};
            // An empty stored array still gives a non-null, empty ActivitiesList, but array mode
            // stays off, so save would keep the single activity.
            UseActivityArray = CurrentActivity.Activities != null && CurrentActivity.Activities.Length != 0;
            ActivitiesListString = string.Join(", ", ActivitiesList);
            // Falls back to the app-wide default matter when the activity stores none; save then
            // writes that matter into the activity.
            CurrentMatter = CurrentActivity.DefaultMatter ?? _app.Settings.DefaultMatter;
            ForClient = CurrentActivity.NoMatter;

            // The palette neighbours of the current colour, wrapping at both ends.
            ColorPosition = Array.IndexOf(AppConst.ActivityButtonColors, Color);
            // An index of -1 from IndexOf still yields valid neighbours: with n colours, left is n
            // - 2 and right is 0.
            LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
            RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];
        }

        public override IDisposable Show()
        {
            var onHide = new CompositeDisposable();

            // Copies every edited value onto CurrentActivity, then onto CurrentButton, and returns
            // the SaveAction to be published through _publish.
            SaveCommand = _publish.OnExecute(_ =>
            {
                CurrentActivity.Title = EditorTitle;
                CurrentActivity.Notes = TimeslipNotes;
                CurrentActivity.Color = Color;
                CurrentActivity.Icon = ActivityIcon;
                CurrentActivity.DefaultMatter = CurrentMatter;
                CurrentActivity.Type = ActivityType.Activity;
                // The client-only flag is saved only when the source system is VU_INFINITY;
                // otherwise NoMatter is saved as false.
                CurrentActivity.NoMatter = ForInfinity && ForClient;
                CurrentActivity.CanChangeNotes = CanChangeNotes;
                CurrentActivity.CanChangeTime = CanChangeTime;

                // As on the activity builder, exactly one of Activity or Activities is kept, and a
                // single activity is never saved as null.
                if (UseActivityArray)
                {
                    CurrentActivity.Activity = null;
                    CurrentActivity.Activities = ActivitiesList;
                }
                else
                {
                    CurrentActivity.Activities = null;
                    CurrentActivity.Activity = StringValue ?? "#default#";
                }

                // Saving always makes the button an External_App button, whatever type it had
                // before.
                CurrentButton.Type = MenuButtonType.External_App;
                CurrentButton.Title = EditorTitle;
                CurrentButton.Icon = ActivityIcon;
                CurrentButton.Color = Color;
                CurrentButton.App = CurrentApp;
                CurrentButton.ActivityInfo = CurrentActivity;

                return new SaveAction
                {
                    Button = CurrentButton,
                    ArrayPosition = ArrayPosition
                };
            });

            // The apps are offered by name in a sheet; cancelling keeps the current app.
            SelectAppCommand = new Command(async () =>
            {
                var names = Enum.GetNames(typeof(ExternalAppType));
                var chosen = await Application.Current.MainPage.DisplayActionSheet("App", "Cancel", null, names);
                if (names.Contains(chosen))
                    CurrentApp = (ExternalAppType) Enum.Parse(typeof(ExternalAppType), chosen);
            });

            // Opens the picker in bulk mode when UseActivityArray is set and passes only the
            // selection for that mode; the pick returns as ActivitySelected or
            // ActivityListSelected.
            ActivityCommand = _publish.OnExecute(_ => _nav.Push<SelectActivityPageModel, SelectActivityPageModel.Cfg>(
                new SelectActivityPageModel.Cfg
                {
                    BulkSelection = UseActivityArray,
                    SelectedActivities = UseActivityArray ? ActivitiesList : null,
                    SelectedActivity = UseActivityArray ? null : StringValue
                }));

            // Opens the matter list in settings mode with the current matter's file number, or
            // null when there is none, and a DefaultMatter with Id -1; the pick returns as
            // MatterSelected.
            MatterCommand = _publish.OnExecute(_ => _nav.Push<MattersListTabbedPageModel, MattersListPageModel.Cfg>(
                new MattersListPageModel.Cfg
                {
                    SelectedFileNumber = CurrentMatter?.FileNumber,
                    ForSettings = true,
                    DefaultMatter = new MatterSummary
                    {
                        Client = "No MatterSummary Selected",
                        Id = -1
                    }
                }));

            // The icon picker gets the colour that is current at the moment the command runs.
            IconCommand = _publish.OnExecute(_ => _nav.Push<IconSelectionPageModel, IconSelectionPageModel.Cfg>(
                new IconSelectionPageModel.Cfg
                {
                    IconColor = Color
                }));

            NotesCommand = _publish.OnExecute(_ => _nav.Push<NotesPageModel>());

            // The command parameter is "Left" or "Right".
            ChangeColorCommand = _publish.OnExecute((string direction) => new ActivityButtonBuilderPageModel.ChangeColor
            (
                (ActivityButtonBuilderPageModel.Direction) Enum.Parse(typeof(ActivityButtonBuilderPageModel.Direction), direction)
            ));

            // Every reaction is added to onHide, so disposing the returned value stops them all.
            SetupReactions(onHide);
            return onHide;
        }

        /// <summary>
        /// Each subscription is added to the given CompositeDisposable, which decides how long it
        /// lives.
        /// </summary>
        public void SetupReactions(CompositeDisposable onHide)
        {
            this.OnReactionTo<ActivityButtonBuilderPageModel.ChangeColor>()
                .UpdateUIWith(action =>
                {
                    // Steps one place and wraps: with 8 colours, Left from index 0 gives (-1 % 8 +
                    // 8) % 8 = 7, and Right from index 7 gives (8 % 8 + 8) % 8 = 0.
                    ColorPosition = PositiveOnlyMod(ColorPosition + (action.Direction == ActivityButtonBuilderPageModel.Direction.Right ? 1 : -1), AppConst.ActivityButtonColors.Length);
                    Color = AppConst.ActivityButtonColors[ColorPosition];
                    LeftColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition - 1, AppConst.ActivityButtonColors.Length)];
                    RightColor = AppConst.ActivityButtonColors[PositiveOnlyMod(ColorPosition + 1, AppConst.ActivityButtonColors.Length)];
                })
                .Until(OnError)
                .DisposedBy(onHide);

            // Each picker reaction publishes a Pop first, then applies the pick.
            this.OnReactionTo<MattersListPageModel.MatterSelected>()
                .Do(_ => _publish(_nav.Pop()))
                .UpdateUIWith(action => CurrentMatter = action.Matter)
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<SelectActivityPageModel.ActivitySelected>()
                .Do(_ => _publish(_nav.Pop()))
                .UpdateUIWith(action =>
                {
                    // A single pick leaves UseActivityArray as it is, so save still keeps
                    // whichever form that flag selects.
                    StringValue = action.Activity.StringValue;
                    // The activity is copied into the notes until the user picks a note.
                    if (NotesCustomised == false && _app.Settings.CopyActivityAsNote)
                        TimeslipNotes = action.Activity.StringValue;
                })
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<SelectActivityPageModel.ActivityListSelected>()
                .Do(_ => _publish(_nav.Pop()))
                .UpdateUIWith(action =>
                {
                    // Blank and whitespace entries are dropped; if none remain, the list is empty
                    // and, with array mode on, save stores an empty Activities array.
                    ActivitiesList = action.Activities.Where(s => !s.IsNullOrWhitespace()).ToArray();
                    ActivitiesListString = string.Join(", ", ActivitiesList);
                })
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<NotesPageModel.NoteSelected>()
                .UpdateUIWith(action =>
                {
                    // No Pop is published for a note, unlike the other picker reactions.
                    TimeslipNotes = action.Note;
                    NotesCustomised = true;
                })
                .Until(OnError)
                .DisposedBy(onHide);

            this.OnReactionTo<IconSelectionPageModel.IconSelected>()
                .Do(_ => _publish(_nav.Pop()))
                .UpdateUIWith(action => ActivityIcon = action.Icon)
                .Until(OnError)
                .DisposedBy(onHide);
        }

        /// <summary>
        /// C# % keeps the sign of x, so adding m and taking % again lands in 0 to m - 1 for any x:
        /// -1 with m of 5 gives -1 + 5 = 4, then 4 % 5 = 4. An m of 0 throws DivideByZeroException.
        /// </summary>
        public int PositiveOnlyMod(int x, int m)
        {
            return (x % m + m) % m;
        }

        /// <summary>
        /// Activity is the button being edited; one of type NewButton starts a blank button.
        /// ArrayPosition is echoed back unchanged in SaveAction.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public MenuButton Activity;
            public int ArrayPosition;
        }

        /// <summary>
        /// Published on save with the edited button and the slot it belongs to.
        /// </summary>
        public class SaveAction : IAction
        {
            public int ArrayPosition;
            public MenuButton Button;
        }
    }
}
