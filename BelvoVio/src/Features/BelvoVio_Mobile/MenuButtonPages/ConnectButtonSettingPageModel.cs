/*
 * Backs a settings page where the user arranges the connect menu buttons. The constructor loads
 * the saved button set, or the built-in JSON defaults, orders it by a fixed tab list and lists the
 * visible buttons. AllButtons holds every button, hidden ones included, while CurrentButtons is
 * what the page shows; edits made through CurrentButtons are copied back into AllButtons, which is
 * what both saves send. Show wires the reactions, creates the commands the page binds to and
 * returns one disposable for those subscriptions. In Modify mode a tap opens the button builder
 * page and its result is merged back; in Hide mode a tap toggles the button's ShouldHide flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Autofac;
using BelvoVio.Common;
using BelvoVio.Controls;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query.Generic;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;
using Newtonsoft.Json;
using BelvoVio.GraphQL.App;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages
{
    public class ConnectButtonSettingPageModel : RxnViewModel
    {
        /// <summary>
        /// Messages published by the commands created in Show and handled by the reactions Show
        /// subscribes; they carry no data.
        /// </summary>
        public class SaveAction : IAction, IEvent { }
        public class TenantSaveAction : IAction, IEvent { }
        public class EditModeAction : IAction, IEvent { }

        double _activityGridWidth;

        /// <summary>
        /// Set only in the constructor, from the main page's width at that moment; in this class it
        /// does not follow later size changes.
        /// </summary>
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

        /// <summary>
        /// Read by the EditModeAction handler and by MenuItemSelectedCommand to choose between
        /// opening the builder and toggling visibility. The setter is public so the page can bind
        /// it, and Show resets it to Modify.
        /// </summary>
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

        Common.ConnectMenuButton[] _currentButtons;

        /// <summary>
        /// The buttons the page lists: the visible ones in Modify mode, every button in Hide mode.
        /// The setter compares references, so replacing an element in place raises no change
        /// notice, which is why the code that edits it assigns a fresh copy afterwards.
        /// </summary>
        public Common.ConnectMenuButton[] CurrentButtons
        {
            get { return _currentButtons; }
            private set
            {
                if (Equals(CurrentButtons, value)) return;
                _currentButtons = value;
                OnPropertyChanged();
            }
        }

        Common.ConnectMenuButton[] _allButtons;

        /// <summary>
        /// Every button in matterTabs order, hidden ones included. Its elements are the same
        /// objects as in CurrentButtons until one is replaced, so flag changes made through one
        /// list show in the other.
        /// </summary>
        public Common.ConnectMenuButton[] AllButtons
        {
            get { return _allButtons; }
            private set
            {
                if (Equals(AllButtons, value)) return;
                _allButtons = value;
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

        string _headerText;

        public string HeaderText
        {
            get { return _headerText; }
            private set
            {
                if (string.Equals(_headerText, value)) return;
                _headerText = value;
                OnPropertyChanged();
            }
        }

        bool _hasUnsavedChanges;

        /// <summary>
        /// Set true by any tap in MenuItemSelectedCommand and by a builder save; only the local
        /// SaveAction sets it back to false, and the firm-wide save leaves it as it is.
        /// </summary>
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

        public enum EditSettingMode
        {
            Modify,
            Hide
        }

        /// <summary>
        /// Values for a mode picker, in enum order; a new array is built on each read.
        /// </summary>
        public object[] Mode
        {
            get
            {
                return new object[]
                {
                    EditSettingMode.Modify,
                    EditSettingMode.Hide
                };
            }
        }

        /// <summary>
        /// The base class receives app and nav and supplies the _app, _nav and _publish members
        /// used below. Application.Current.MainPage must already be set when this runs, or reading
        /// its width fails.
        /// </summary>
        public ConnectButtonSettingPageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            ActivityGridWidth = Application.Current.MainPage.Width;

            var matterTabs = new[] {
                MatterTabs.Summary,
                MatterTabs.Documents,
                MatterTabs.Notes,
                MatterTabs.Parties,
                MatterTabs.Timeline,
                MatterTabs.Data,
                MatterTabs.Contact_Us,
                MatterTabs.Useful_Links,
                MatterTabs.Useful_Info
            };
            // Stored settings win; only when they are null is the DefaultButtons JSON parsed.
            AllButtons = _app.Settings.ConnectMenuButtons
                ?? JsonConvert.DeserializeObject<Common.ConnectMenuButton[]>(DefaultButtons);

            // Reorders the buttons to follow the matterTabs list, not the stored order. A tab with
            // no stored button (a firm layout saved with only the shown buttons) is left out.
            AllButtons = matterTabs
                .Select(tab => AllButtons.FirstOrDefault(s => s.Type == tab))
                .Where(s => s != null)
                .ToArray();

            // After the reorder AllButtons holds at most one button per tab, the first stored one
            // of each Type. Only buttons not flagged ShouldHide start on screen, matching the
            // Modify mode that Show selects.
            CurrentButtons = AllButtons
                .Where(s => s.ShouldHide == false)
                .ToArray();

            HasUnsavedChanges = false;
            IsAdmin = _app.User.IsAdmin;
        }

        /// <summary>
        /// Subscribes all of the page's reactions and then assigns the commands. The returned
        /// CompositeDisposable holds every subscription made here, so disposing it stops them all.
        /// </summary>
        public override IDisposable Show()
        {
            var disposable = new System.Reactive.Disposables.CompositeDisposable();
            // Each showing starts in Modify mode, which matches the visible-only list the
            // constructor built.
            CurrentEditMode = EditSettingMode.Modify;

            this.OnReactionTo<SaveAction>()
                .Do(_ =>
            {
                // The analytics event carries the user's tenant id.
                Analytics.TrackEvent("Modify Home Page", new Dictionary<string, string> { { "Tenant", _app.User.TenantId } });
                HasUnsavedChanges = false;
                // ToArray hands Settings a new array, so later replacements of AllButtons elements
                // don't reach the stored array; the button objects themselves are shared.
                _app.Settings.ConnectMenuButtons = AllButtons.ToArray();
                _publish(_nav.Push<ResultPopupPageModel, ResultPopupPageModel.Cfg>(new ResultPopupPageModel.Cfg("Layout Saved")));
            }).Until(this.OnError).DisposedBy(disposable);

            this.OnReactionTo<TenantSaveAction>().Do(_ =>
            {
                // The firm-wide save sends AllButtons, hidden ones included, as the local save
                // stores.
                UpdateFirmSettings(AllButtons.ToArray());
                // The firm update's result is not awaited here; ToggleOffLoading is published by
                // the handlers below when a matching mutation arrives on UserSubscription or an
                // error arrives on ErrorChannel.
                _publish(_nav.Push<ResultPopupPageModel, ResultPopupPageModel.Cfg>(new ResultPopupPageModel.Cfg("Saving Layout")));
            }).Until(this.OnError).DisposedBy(disposable);

            // These two handlers only clear the loading indicator and ignore the mutation's
            // contents.
            _app.User.UserSubscription.Where(s => (s is UpdateMenuButtonMutation)).Subscribe(s =>
            {
                _publish(new Alerts.ToggleOffLoading());
            }).DisposedBy(disposable);

            _app.User.UserSubscription.Where(s => (s is UpdateConnectMenuButtonMutation)).Subscribe(s =>
            {
                _publish(new Alerts.ToggleOffLoading());
            }).DisposedBy(disposable);

            _app.ErrorChannel.Subscribe(s =>
            {
                _publish(new Alerts.ToggleOffLoading());
                // Shows the first error's message, or a generic text when the error list is empty
                // or that message is null.
                _publish(new Alerts.UserError(s.Errors.FirstOrDefault()?.Message ?? "Something went wrong"));
            }).DisposedBy(disposable);

            this.OnReactionTo<EditModeAction>()
                .UpdateUIWith(_ =>
            {
                // The branch follows the mode now set. Modify filters the list down to visible
                // buttons, so any hidden while in Hide mode disappear; Hide lists AllButtons so
                // hidden ones can be tapped to show again.
                if (CurrentEditMode == EditSettingMode.Modify)
                {
                    CurrentButtons = CurrentButtons.Where(s => s.ShouldHide == false).ToArray();
                }
                else
                {
                    CurrentButtons = AllButtons;
                }
            }).Until(this.OnError).DisposedBy(disposable);

            // Handles the builder page's save: the builder is popped first, then the edited button
            // is put back at the position captured when the builder was opened.
            this.OnReactionTo<DefaultButtonBuilderPageModel.SaveAction>()
                .Do(_ => _publish(_nav.Pop()))
                .UpdateUIWith(button => {
                    HasUnsavedChanges = true;
                    // For example, tapping the third listed button sends ArrayPosition 2, so
                    // CurrentButtons[2] receives the edited button.
                    CurrentButtons[button.ArrayPosition] = button.ConnectButton;
                    // Copying the array gives the setter a new reference, so the page is told
                    // about the in-place replacement.
                    CurrentButtons = CurrentButtons.Select(t => t).ToArray();

                    // The edited button is a different object from the one AllButtons holds, so
                    // each AllButtons entry with a matching Type is replaced by the listed button.
                    // Every listed button is copied over, not only the edited one.
                    foreach (var btn in CurrentButtons)
                    {
                        for (int i = 0; i < AllButtons.Count(); i++)
                        {
                            if (btn.Type == AllButtons[i].Type)
                            {
                                AllButtons[i] = btn;
                            }
                        }
                    }
                })
                .Until(this.OnError).DisposedBy(disposable);

            // The commands are built after the reactions above are subscribed, so the first
            // execution already has a handler.
            SaveCommand = _publish.OnExecute(_ => new SaveAction());

            EditModeCommand = _publish.OnExecute(_ => new EditModeAction());

            MenuItemSelectedCommand = _publish.OnExecute<Common.ConnectMenuButton, NavigationAction>(selected => {
                // Every tap marks the layout as changed, including one that only opens the
                // builder.
                HasUnsavedChanges = true;
                switch (CurrentEditMode)
                {
                    case EditSettingMode.Hide:
                        // In Hide mode CurrentButtons holds the same button objects as AllButtons,
                        // so toggling the flag here also changes the entry that both saves send.
                        // The copy on the next line raises the change notice, and returning null
                        // means no navigation action is produced.
                        var index = Array.IndexOf(CurrentButtons, selected);
                        CurrentButtons[index].ShouldHide = !CurrentButtons[index].ShouldHide;
                        CurrentButtons = CurrentButtons.ToArray();
                        return null;
                    default:
                        // Modify mode opens the builder with the tapped button and its index in
                        // CurrentButtons; the builder SaveAction handler above uses that index to
                        // put the edit back.
                        return _nav.Push<DefaultButtonBuilderPageModel, DefaultButtonBuilderPageModel.Cfg>(
                                       new DefaultButtonBuilderPageModel.Cfg
                                       {
                                           ArrayPosition = Array.IndexOf(CurrentButtons, selected),
                                           ConnectButton = selected
                                       }
                                       );
                }
            });

            TenantSaveCommand = _publish.OnExecute(_ => new TenantSaveAction());

            return disposable;
        }

        /// <summary>
        /// Passes the buttons to the user's UpdateMenuButtonsForConnect; completion is observed
        /// through UserSubscription in Show, not here.
        /// </summary>
        void UpdateFirmSettings(Common.ConnectMenuButton[] buttons)
        {
            _app.User.UpdateMenuButtonsForConnect(buttons);
        }

        /// <summary>
        /// Fallback layout used when Settings holds no buttons: nine definitions with Type 0 to 8,
        /// each visible with no notifications. The constructor parses it and then reorders it by
        /// matterTabs, so each Type decides which tab slot its button takes.
        /// </summary>
        public static string DefaultButtons = "[" +
                "   {" +
                "     \"Type\": 0," +
                "     \"Title\": \"Financials\"," +
                "     \"Icon\": \"fin_coin_dollar.png\"," +
                "     \"Color\": \"#e8e28b\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 1," +
                "     \"Title\": \"Other Parties\"," +
                "     \"Icon\": \"use_male_fem.png\"," +
                "     \"Color\": \"#d9e0af\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 2," +
                "     \"Title\": \"Messages\"," +
                "     \"Icon\": \"cha_round_conversation.png\"," +
                "     \"Color\": \"#b9def0\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 3," +
                "     \"Title\": \"Documents \"," +
                "     \"Icon\": \"doc_copy.png\"," +
                "     \"Color\": \"#b9def0\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 4," +
                "     \"Title\": \"Timeline\"," +
                "     \"Icon\": \"caltick.png\"," +
                "     \"Color\": \"#e8e28b\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 5," +
                "     \"Title\": \"Details\"," +
                "     \"Icon\": \"folder.png\"," +
                "     \"Color\": \"#d9e0af\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 6," +
                "     \"Title\": \"Useful Info\"," +
                "     \"Icon\": \"doc_lever_arch.png\"," +
                "     \"Color\": \"#d9e0af\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 7," +
                "     \"Title\": \"Useful Links\"," +
                "     \"Icon\": \"net_computer.png\"," +
                "     \"Color\": \"#b9def0\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }," +
                "   {" +
                "     \"Type\": 8," +
                "     \"Title\": \"Contact Us\"," +
                "     \"Icon\": \"ema_contacts.png\"," +
                "     \"Color\": \"#e8e28b\"," +
                "     \"Notifications\": 0," +
                "     \"ShouldHide\": false," +
                "     \"HasNotifications\": false" +
                "   }" +
                " ]";
    }
}
