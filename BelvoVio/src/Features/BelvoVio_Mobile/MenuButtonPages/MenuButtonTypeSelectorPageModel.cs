/*
 * Lets the user choose what kind of action a menu button performs, then opens a builder page
 * suited to that kind. Configure must run before Show. It stores the button and its slot index,
 * fills in missing activity details, and builds the list of choices sorted by display title with
 * the button's current type ticked. Show creates the command that runs when a row is picked. That
 * command reads CurrentButton and ArrayPosition at the moment it runs, so the chosen builder gets
 * whatever Configure left there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Common;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Settings;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    public class MenuButtonTypeSelectorPageModel : RxnViewModel, IViewModelWithCfg<MenuButtonTypeSelectorPageModel.Cfg>
    {
        private MenuButton _currentButton;
        /// <summary>
        /// Index of the button's slot, passed unchanged to whichever builder page is pushed.
        /// </summary>
        private int _arrayPosition;
        private List<MenuSelection> _customTasks;
        private List<MenuSelection> _defaultButtons;
        private ICommand _itemSelectedCommand;

        public MenuButton CurrentButton
        {
            get => _currentButton;
            set
            {
                if (Equals(_currentButton, value))
                    return;
                _currentButton = value;
                OnPropertyChanged(nameof(CurrentButton));
            }
        }

        public int ArrayPosition
        {
            get => _arrayPosition;
            set
            {
                if (_arrayPosition == value)
                    return;
                _arrayPosition = value;
                OnPropertyChanged(nameof(ArrayPosition));
            }
        }

        public List<MenuSelection> CustomTasks
        {
            get => _customTasks;
            set
            {
                // List does not override Equals, so this is a reference comparison: assigning a
                // new list with the same contents still raises the change notices.
                if (Equals(CustomTasks, value))
                    return;
                _customTasks = value;
                // Height is derived from CustomTasks.Count, so bindings to it are refreshed
                // whenever the list is replaced.
                OnPropertyChanged("Height");
                OnPropertyChanged(nameof(CustomTasks));
            }
        }

        public List<MenuSelection> DefaultButtons
        {
            get => _defaultButtons;
            set
            {
                if (Equals(DefaultButtons, value))
                    return;
                _defaultButtons = value;
                OnPropertyChanged(nameof(DefaultButtons));
            }
        }

        /// <summary>
        /// Gives each custom task row 60 units, so three tasks give 180. With the empty list
        /// Configure assigns, this is 0.
        /// </summary>
        public int Height => CustomTasks.Count * 60;

        public ICommand ItemSelectedCommand
        {
            get => _itemSelectedCommand;
            set
            {
                if (Equals(_itemSelectedCommand, value))
                    return;
                _itemSelectedCommand = value;
                OnPropertyChanged(nameof(ItemSelectedCommand));
            }
        }

        /// <summary>
        /// Carries the button and slot index that Configure copies into the bindable properties.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public MenuButton CurrentButton;
            public int ArrayPosition;
        }

        public void Configure(Cfg cfg)
        {
            PageTitle = "Select Button Type";
            CurrentButton = cfg.CurrentButton;
            ArrayPosition = cfg.ArrayPosition;

            // Starts empty, which makes Height 0.
            CustomTasks = new List<MenuSelection>();


            DefaultButtons = new List<MenuSelection>();

            // A button saved without activity details gets them built from its own icon, title and
            // colour, so the activity builder opened for Timeslip or Timer always receives a
            // non-null Activity; a new button's is marked NewActivity, so that builder starts blank.
            if (CurrentButton.ActivityInfo == null)
            {
                CurrentButton.ActivityInfo = new ActivityInfo
                {
                    Icon = CurrentButton.Icon, Title = CurrentButton.Title, Color = CurrentButton.Color,
                    Type = CurrentButton.Type == MenuButtonType.NewButton ? ActivityType.NewActivity : ActivityType.Activity
                };
            }





            // Every MenuButtonType value becomes a row except the three skipped here, so any other
            // value in the enum appears as a choice without further change.
            foreach (MenuButtonType type in System.Enum.GetValues(typeof(MenuButtonType)))
            {
                if (type == MenuButtonType.NewButton || type == MenuButtonType.DateRange || type == MenuButtonType.Watch_Timeslips)
                    continue;
                var menuSelection = new MenuSelection()
                {
                    Type = type
                };
                DefaultButtons.Add(menuSelection);
            }

            // Ticks the row matching the button's current type by changing the existing
            // MenuSelection objects in place. A DateRange button has no row of its own, so the
            // Timeslip row is ticked for it instead. Rows are sorted by display Title rather than
            // enum order, so Parties, shown as "Clients & Contacts", sorts among the Cs.
            DefaultButtons = DefaultButtons.Select(s =>
            {
                if ((cfg.CurrentButton != null && s.Type == cfg.CurrentButton.Type) || (s.Type == MenuButtonType.Timeslip && cfg.CurrentButton.Type == MenuButtonType.DateRange))
                    s.IsSelected = true;
                return s;
            }).OrderBy(s => s.Title).ToList();
        }

        /// <summary>
        /// One selectable row, whose text is worked out from its Type each time it is read.
        /// </summary>
        public class MenuSelection
        {
            public string Title
            {
                get
                {
                    // Four types get fixed display text. Every other type shows its enum name with
                    // underscores turned into spaces, so External_App shows as "External App".
                    switch (Type)
                    {
                        case MenuButtonType.File_Note:
                            return "File Note/Message";
                        case MenuButtonType.Phone:
                            return "Make Call";
                        case MenuButtonType.Drafts:
                            return "Record Time/Drafts";
                        case MenuButtonType.Parties:
                            return "Clients & Contacts";
                        default:
                            return System.Enum.GetName(typeof(MenuButtonType), Type).Replace('_', ' ');
                    }
                }
            }
            /// <summary>
            /// Tick text bound beside the row, and empty when the row is not selected.
            /// </summary>
            public string SelectedItem => IsSelected ? " ✔ " : "";
            public bool IsSelected { get; set; }
            public MenuButtonType Type { get; set; }
        }

        public MenuButtonTypeSelectorPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
        }


        public override System.IDisposable Show()
        {
            var disposable = new CompositeDisposable();

            // The command receives the tapped row as its parameter and chooses which builder page
            // to push based on that row's Type.
            ItemSelectedCommand = _publish.OnExecute<NavigationAction>(
                menuSelection =>
                {
                    var selection = menuSelection as MenuSelection;
                    // Timeslip and Timer share one activity builder, told apart by IsTimer. It is
                    // given the ActivityInfo that Configure made sure exists.
                    if (selection.Type == MenuButtonType.Timeslip || selection.Type == MenuButtonType.Timer)
                    {
                        return _nav.Push<ActivityButtonBuilderPageModel, ActivityButtonBuilderPageModel.Cfg>(
                            new ActivityButtonBuilderPageModel.Cfg()
                            {
                                ArrayPosition = ArrayPosition,
                                Activity = CurrentButton.ActivityInfo,
                                IsTimer = selection.Type == MenuButtonType.Timer
                            }, false
                        );
                    }

                    // External app buttons pass the whole button rather than only its activity
                    // details.
                    if (selection.Type == MenuButtonType.External_App)
                    {
                        return _nav.Push<AppButtonBuilderPageModel, AppButtonBuilderPageModel.Cfg>(
                            new AppButtonBuilderPageModel.Cfg()
                            {
                                ArrayPosition = ArrayPosition,
                                Activity = CurrentButton
                            }, false
                        );
                    }

                    // Every other type goes to the default builder. The chosen type is passed
                    // separately, because this code leaves the button's own Type as it was.
                    return _nav.Push<DefaultButtonBuilderPageModel, DefaultButtonBuilderPageModel.Cfg>(
                        new DefaultButtonBuilderPageModel.Cfg()
                        {
                            ArrayPosition = ArrayPosition,
                            Button = CurrentButton, Type = selection.Type
                        }, false
                    );
                }, null
            );


            return disposable;
        }
    }
}
