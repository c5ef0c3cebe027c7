/*
 * Drives the page where a user rearranges, adds and deletes home page buttons. The constructor
 * loads the stored buttons. Show wires every reaction and creates the commands, and the disposable
 * it returns ends all of them, so the commands stay null until Show runs. Commands publish
 * actions, the matching reactions in Show handle them, and every edit replaces CurrentButtons with
 * a new array. CurrentButtons may end in a single "Add New" placeholder, which is shown while
 * editing and stripped by SavedButtons before any save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Common;
using BelvoVio.Controls;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Settings;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Mutation;
using Xamarin.Forms;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    /// <summary>
    /// The page model for arranging the home page buttons. A tapped button opens the type selector
    /// and then its builder; the layout is saved on the device (S.MenuButtons) or, by an admin,
    /// for the whole firm.
    /// </summary>
    public class MenuButtonSettingPageModel : RxnViewModel
    {
        /// <summary>
        /// Marker events: the commands publish them, and the reactions set up in Show act on them.
        /// </summary>
        public class SaveAction : IAction, IEvent { }
        public class TenantSaveAction : IAction, IEvent { }
        public class EditModeAction : IAction, IEvent { }

        /// <summary>
        /// The home page holds at most 12 buttons, the limit the smart suggestions also keep to.
        /// </summary>
        public const int MaxButtons = 12;

        /// <summary>
        /// Read once from the main page's width when the model is created; nothing here updates it
        /// afterwards.
        /// </summary>
        double _activityGridWidth;

        public double ActivityGridWidth
        {
            get { return _activityGridWidth; }
            private set
            {
                if (_activityGridWidth == value) return;
                _activityGridWidth = value;
                OnPropertyChanged();
            }
        }

        EditSettingMode _currentEditMode;

        public EditSettingMode CurrentEditMode
        {
            get { return _currentEditMode; }
            set
            {
                if (_currentEditMode == value) return;
                _currentEditMode = value;
                OnPropertyChanged();
            }
        }

        MenuButton[] _currentButtons;

        public MenuButton[] CurrentButtons
        {
            get { return _currentButtons; }
            private set
            {
                // Arrays compare by reference here, so only a different array instance raises the
                // change.
                if (Equals(CurrentButtons, value)) return;
                _currentButtons = value;
                OnPropertyChanged();
            }
        }

        ICommand _saveCommand;

        public ICommand SaveCommand
        {
            get { return _saveCommand; }
            private set
            {
                if (Equals(_saveCommand, value)) return;
                _saveCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _tenantSaveCommand;

        public ICommand TenantSaveCommand
        {
            get { return _tenantSaveCommand; }
            private set
            {
                if (Equals(_tenantSaveCommand, value)) return;
                _tenantSaveCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _menuItemSelectedCommand;

        public ICommand MenuItemSelectedCommand
        {
            get { return _menuItemSelectedCommand; }
            private set
            {
                if (Equals(_menuItemSelectedCommand, value)) return;
                _menuItemSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _editModeCommand;

        public ICommand EditModeCommand
        {
            get { return _editModeCommand; }
            private set
            {
                if (Equals(_editModeCommand, value)) return;
                _editModeCommand = value;
                OnPropertyChanged();
            }
        }

        bool _hasUnsavedChanges;

        public bool HasUnsavedChanges
        {
            get { return _hasUnsavedChanges; }
            private set
            {
                if (_hasUnsavedChanges == value) return;
                _hasUnsavedChanges = value;
                OnPropertyChanged();
            }
        }

        bool _isAdmin;

        public bool IsAdmin
        {
            get { return _isAdmin; }
            set
            {
                if (_isAdmin == value) return;
                _isAdmin = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Decides what tapping a button does: Modify opens its editor and Delete removes it.
        /// </summary>
        public enum EditSettingMode
        {
            Modify,
            Delete
        }

        /// <summary>
        /// The choices for the edit mode picker.
        /// </summary>
        public object[] Mode => new object[]
        {
            EditSettingMode.Modify,
            EditSettingMode.Delete
        };

        public MenuButtonSettingPageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            ActivityGridWidth = Application.Current.MainPage.Width;
            // When no buttons are stored, the layout starts empty, and Show then adds the
            // placeholder.
            CurrentButtons = _app.Settings.MenuButtons ?? new MenuButton[0];
            HasUnsavedChanges = false;
            IsAdmin = _app.User.IsAdmin;
        }

        public override IDisposable Show()
        {
            var disposable = new System.Reactive.Disposables.CompositeDisposable();
            // Every Show starts in Modify mode and appends the placeholder if there is room.
            CurrentEditMode = EditSettingMode.Modify;
            AddNewButtonIfRoom();

            this.OnReactionTo<SaveAction>()
                .Do(_ =>
                {
                    Analytics.TrackEvent("Modify Home Page", new Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
                    // Only this device save clears HasUnsavedChanges; the firm-wide save leaves it
                    // unchanged.
                    HasUnsavedChanges = false;
                    // The "Add New" placeholder is never stored.
                    _app.Settings.MenuButtons = SavedButtons();
                    // After the save, a popup confirms it with "Layout Saved".
                    _publish(_nav.Push<ResultPopupPageModel, ResultPopupPageModel.Cfg>(new ResultPopupPageModel.Cfg("Layout Saved")));
                }).Until(OnError).DisposedBy(disposable);

            this.OnReactionTo<TenantSaveAction>()
                .Do(_ =>
                {
                    // The loading indicator stays up until the mutation reply or an error arrives
                    // through the two subscriptions below.
                    _publish(new ToggleIsLoading("Saving"));
                    _app.User.UpdateMenuButtonsForMobile(SavedButtons());
                }).Until(OnError).DisposedBy(disposable);

            // The reply to the firm-wide save, or any error, clears the loading indicator.
            _app.User.UserSubscription.Where(s => s is UpdateMenuButtonMutation).Subscribe(s =>
            {
                // Replies are matched by mutation type alone.
                _publish(new ToggleOffLoading());
            }).DisposedBy(disposable);

            // Any error on the app's error channel, not only one from this save, clears loading
            // and shows the first error message, or a fixed fallback when there is none.
            _app.ErrorChannel.Subscribe(s =>
            {
                _publish(new ToggleOffLoading());
                _publish(new UserError(s.Errors.FirstOrDefault()?.Message ?? "Something went wrong"));
            }).DisposedBy(disposable);

            this.OnReactionTo<EditModeAction>()
                .UpdateUIWith(_ =>
                {
                    // Modify mode shows the placeholder so a button can be added; Delete mode
                    // hides it so it cannot be deleted.
                    if (CurrentEditMode == EditSettingMode.Modify)
                        AddNewButtonIfRoom();
                    else
                        CurrentButtons = SavedButtons();
                }).Until(OnError).DisposedBy(disposable);

            // Each builder is reached through the type selector, so both pages are popped before
            // the edited button is put back in the slot it was opened from.
            this.OnReactionTo<DefaultButtonBuilderPageModel.SaveAction>()
                .Where(s => s.Button != null)
                .Do(_ => _publish(_nav.PopTo(GetType())))
                .UpdateUIWith(s => ReplaceButton(s.ArrayPosition, s.Button))
                .Until(OnError).DisposedBy(disposable);

            this.OnReactionTo<AppButtonBuilderPageModel.SaveAction>()
                .Do(_ => _publish(_nav.PopTo(GetType())))
                .UpdateUIWith(s => ReplaceButton(s.ArrayPosition, s.Button))
                .Until(OnError).DisposedBy(disposable);

            // The activity builder returns only the activity; a Timer activity makes a Timer
            // button, the MenuButton constructor maps the rest to Timeslip or DateRange.
            this.OnReactionTo<ActivityButtonBuilderPageModel.SaveAction>()
                .Do(_ => _publish(_nav.PopTo(GetType())))
                .UpdateUIWith(s =>
                {
                    var button = new MenuButton(s.Activity);
                    if (s.Activity.Type == ActivityType.Timer)
                        button.Type = MenuButtonType.Timer;
                    ReplaceButton(s.ArrayPosition, button);
                })
                .Until(OnError).DisposedBy(disposable);

            SaveCommand = _publish.OnExecute(_ => new SaveAction());

            EditModeCommand = _publish.OnExecute(_ => new EditModeAction());

            // A tapped button is handled according to the mode: Delete removes it at once, and
            // Modify opens the type selector for its slot.
            MenuItemSelectedCommand = _publish.OnExecute<MenuButton, NavigationAction>(selected =>
            {
                // Set on every tap, including one that only opens the type selector and is then
                // abandoned.
                HasUnsavedChanges = true;
                switch (CurrentEditMode)
                {
                    case EditSettingMode.Delete:
                        // Removes every entry that compares equal to the tapped one. The
                        // placeholder cannot be tapped here, because switching to Delete mode has
                        // already removed it.
                        CurrentButtons = CurrentButtons.Where(s => s != selected).ToArray();
                        return null;
                    default:
                        // ArrayPosition is the slot in CurrentButtons that the builder's save
                        // writes back to.
                        return _nav.Push<MenuButtonTypeSelectorPageModel, MenuButtonTypeSelectorPageModel.Cfg>(
                            new MenuButtonTypeSelectorPageModel.Cfg
                            {
                                CurrentButton = selected,
                                ArrayPosition = Array.IndexOf(CurrentButtons, selected)
                            });
                }
            });

            TenantSaveCommand = _publish.OnExecute(_ => new TenantSaveAction());

            return disposable;
        }

        private MenuButton[] SavedButtons()
        {
            // Drops every placeholder entry and keeps the rest in their order; both saves store
            // this array.
            return CurrentButtons.Where(s => s.Type != MenuButtonType.NewButton).ToArray();
        }

        private void ReplaceButton(int arrayPosition, MenuButton button)
        {
            HasUnsavedChanges = true;
            // A copy is assigned, so the setter sees a new array and the grid refreshes; filling
            // the placeholder's slot makes room for a fresh placeholder.
            var buttons = CurrentButtons.ToArray();
            // arrayPosition must lie inside CurrentButtons, or the write throws. For example,
            // three buttons plus the placeholder give length 4. Tapping the placeholder gives
            // position 3, the builder's button lands at index 3, and AddNewButtonIfRoom then
            // appends a fresh placeholder, making length 5.
            buttons[arrayPosition] = button;
            CurrentButtons = buttons;
            AddNewButtonIfRoom();
        }

        private void AddNewButtonIfRoom()
        {
            // The placeholder counts toward the 12, and a trailing placeholder is never added
            // twice, so repeated calls are harmless. For example, 11 buttons plus the placeholder
            // make 12; filling the placeholder gives 12 real buttons, and no new placeholder is
            // added.
            if (CurrentButtons.Length >= MaxButtons
                || (CurrentButtons.Length > 0 && CurrentButtons[CurrentButtons.Length - 1].Type == MenuButtonType.NewButton))
                return;

            CurrentButtons = CurrentButtons.Concat(new[]
            {
                new MenuButton
                {
                    Type = MenuButtonType.NewButton,
                    Icon = "gear.png",
                    Color = "#E6E6E6",
                    Title = "Add New"
                }
            }).ToArray();
        }
    }
}
