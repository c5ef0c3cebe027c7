/*
 * Manages an editable home-screen layout of activity buttons, shown as an array that, while in
 * modify mode, ends with an "Add New" placeholder as long as there are fewer than six entries. The
 * constructor loads the stored buttons, and Show wires commands that publish actions to handlers
 * reacting to those actions, collecting every subscription in one disposable it returns. Saving
 * locally stores the array without the placeholder. Saving for the tenant sends it through the
 * user object and shows a loading indicator, which the mutation or error subscriptions clear.
 * Commands are only assigned in Show, so they are null until it runs.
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
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Mutation;
using Xamarin.Forms;
using Microsoft.Azure.Mobile.Analytics;

namespace BelvoVio.Features.Settings
{
    public class ActivityButtonSettingPageModel : RxnViewModel
    {
        private double activityGridWidth;
        public double ActivityGridWidth
        {
            get { return activityGridWidth; }
            private set
            {
                if (activityGridWidth == value) return;
                activityGridWidth = value;
                OnPropertyChanged();
            }
        }

        private EditSettingMode currentEditMode;
        public EditSettingMode CurrentEditMode
        {
            get { return currentEditMode; }
            set
            {
                if (currentEditMode == value) return;
                currentEditMode = value;
                OnPropertyChanged();
            }
        }

        private ActivityInfo[] currentActivities;
        public ActivityInfo[] CurrentActivities
        {
            get { return currentActivities; }
            private set
            {
                // Arrays compare by reference here, so changing an element in place does not raise
                // a change notification; only assigning a different array does.
                if (Equals(CurrentActivities, value)) return;
                currentActivities = value;
                OnPropertyChanged();
            }
        }

        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get { return saveCommand; }
            private set
            {
                if (Equals(saveCommand, value)) return;
                saveCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand tenantSaveCommand;
        public ICommand TenantSaveCommand
        {
            get { return tenantSaveCommand; }
            private set
            {
                if (Equals(tenantSaveCommand, value)) return;
                tenantSaveCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand activitySelectedCommand;
        public ICommand ActivitySelectedCommand
        {
            get { return activitySelectedCommand; }
            private set
            {
                if (Equals(activitySelectedCommand, value)) return;
                activitySelectedCommand = value;
                OnPropertyChanged();
            }
        }

        private ICommand editModeCommand;
        public ICommand EditModeCommand
        {
            get { return editModeCommand; }
            private set
            {
                if (Equals(editModeCommand, value)) return;
                editModeCommand = value;
                OnPropertyChanged();
            }
        }

        private string headerText;
        public string HeaderText
        {
            get { return headerText; }
            private set
            {
                if (string.Equals(headerText, value, StringComparison.Ordinal)) return;
                headerText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to true when an entry is selected or the builder page returns an edit, and back to
        /// false only by the device save handler.
        /// </summary>
        private bool hasUnsavedChanges;
        public bool HasUnsavedChanges
        {
            get { return hasUnsavedChanges; }
            private set
            {
                if (hasUnsavedChanges == value) return;
                hasUnsavedChanges = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds a new two-element array on every read, listing both edit modes boxed as objects.
        /// </summary>
        public object[] Mode => new object[]
        {
            EditSettingMode.Modify,
            EditSettingMode.Delete
        };

        public enum EditSettingMode
        {
            Modify,
            Delete
        }

        private bool isAdmin;
        public bool IsAdmin
        {
            get
            {
                return isAdmin;
            }
            set
            {
                if (isAdmin == value) return;
                isAdmin = value;
                OnPropertyChanged();
            }
        }

        public ActivityButtonSettingPageModel(
            AppController app,
            INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            // Reads the main page width once at construction, so Application.Current.MainPage must
            // already be set.
            ActivityGridWidth = Application.Current.MainPage.Width;
            // A missing stored layout becomes an empty array, so the Length checks in Show never
            // see null.
            CurrentActivities = _app.Settings.ActivityButtons ?? new ActivityInfo[0];
            HasUnsavedChanges = false;
            IsAdmin = _app.User.IsAdmin;
        }

        public override IDisposable Show()
        {
            var subscriptions = new System.Reactive.Disposables.CompositeDisposable();

            // Show always starts in Modify, so the mode test inside the placeholder condition
            // below is always true at this point.
            CurrentEditMode = EditSettingMode.Modify;

            // Adds the placeholder only when there are fewer than six entries and the last one is
            // not already a placeholder; for example, three saved buttons become four entries,
            // while six saved buttons get none.
            if (CurrentActivities.Length < 6)
            {
                if ((CurrentActivities.Length == 0
                    || (CurrentActivities[CurrentActivities.Length - 1].Type != ActivityType.NewActivity && CurrentEditMode == EditSettingMode.Modify)))
                {
                    CurrentActivities = CurrentActivities.AsEnumerable().Union(
                    new[]
                    {
                                    new ActivityInfo
                                    {
                                        Type = ActivityType.NewActivity,
                                        Icon = "gear.png",
                                        Color = "#E6E6E6",
                                        Title = "Add New"
                                    }
                        }).ToArray();
                }
            }

            // Device save records an analytics event tagged with the tenant id, clears the unsaved
            // flag, stores the layout without the placeholder and opens a result popup.
            this.OnReactionTo<SaveAction>()
                .Do(_ =>
                {
                    Analytics.TrackEvent("Modify Home Page", new Dictionary<string, string>
                    {
                        { "Tenant", _app.User.TenantId }
                    });
                    HasUnsavedChanges = false;
                    _app.Settings.ActivityButtons = CurrentActivities.Where(s => s.Type != ActivityType.NewActivity).ToArray();
                    _publish(_nav.Push<ResultPopupPageModel, ResultPopupPageModel.Cfg>(new ResultPopupPageModel.Cfg("Layout Saved")));
                }).Until(OnError).DisposedBy(subscriptions);

            this.OnReactionTo<TenantSaveAction>()
                .Do(_ =>
                {
                    // Like the device save, this strips any placeholder entry; unlike it, it
                    // leaves HasUnsavedChanges as it is.
                    UpdateFirmSettings(CurrentActivities.Where(s => s.Type != ActivityType.NewActivity).ToArray());
                }).Until(OnError).DisposedBy(subscriptions);

            // Only messages of the button mutation type end the loading indicator that
            // UpdateFirmSettings turns on.
            _app.User.UserSubscription.Where(s => s is UpdateActivityButtonMutation).Subscribe(s =>
            {
                _publish(new ToggleOffLoading());
            }
            ).DisposedBy(subscriptions);

            // Any error clears the loading indicator and reports the first error message, or a
            // fallback text when the error list is empty.
            _app.ErrorChannel.Subscribe(s =>
            {
                _publish(new ToggleOffLoading());
                _publish(new UserError((s.Errors.FirstOrDefault()?.Message) ?? "Something went wrong"));

            }).DisposedBy(subscriptions);

            // Acts on whatever CurrentEditMode currently holds (its setter is public): in Modify
            // it re-adds the placeholder under the same rules as in Show, and in any other mode it
            // strips the placeholder from the list.
            this.OnReactionTo<EditModeAction>()
                .UpdateUIWith(_ =>
                {

                    if (CurrentEditMode == EditSettingMode.Modify)
                    {
                        if ((CurrentActivities.Length < 6
                            && (CurrentActivities.Length == 0
                            || (CurrentActivities[CurrentActivities.Length - 1].Type != ActivityType.NewActivity && CurrentEditMode == EditSettingMode.Modify))))
                        {
                            CurrentActivities = CurrentActivities.AsEnumerable().Union(
                            new[]
                            {
                                            new ActivityInfo
                                            {
                                                Type = ActivityType.NewActivity,
                                                Icon = "gear.png",
                                                Color = "#E6E6E6",
                                                Title = "Add New"
                                            }
                                }).ToArray();
                        }                       
                    }
                    else
                    {
                        CurrentActivities = CurrentActivities.Where(s => s.Type != ActivityType.NewActivity).ToArray();
                    }
                }
                ).Until(OnError).DisposedBy(subscriptions);

            // The builder page reports an edited activity: the Do step publishes a pop to close
            // that page before the UI update runs.
            this.OnReactionTo<ActivityButtonBuilderPageModel.SaveAction>()
            .Do(_ =>
            {
                _publish(_nav.Pop());

            })
            .UpdateUIWith(activity =>
            {
                HasUnsavedChanges = true;
                // ArrayPosition is the index captured by ActivitySelectedCommand when the builder
                // was opened; editing the placeholder at index 3 of [A,B,C,+] gives [A,B,C,X].
                CurrentActivities[activity.ArrayPosition] = activity.Activity;
                // Replacing the placeholder leaves a real button last, so a new placeholder is
                // appended; [A,B,C,X] becomes five entries, while a six-entry list gets none.
                if (CurrentActivities.Length < 6
                    && CurrentActivities[CurrentActivities.Length - 1].Type != ActivityType.NewActivity)
                {
                    CurrentActivities = CurrentActivities.AsEnumerable().Union(
                        new[]
                        {
                            new ActivityInfo
                            {
                                Type = ActivityType.NewActivity,
                                Icon = "gear.png",
                                Color = "#E6E6E6",
                                Title = "Add New"
                            }
                    }).ToArray();
                }

                // Copies into a new array so the setter sees a different reference and raises the
                // change notification that the in-place write above does not.
                CurrentActivities = CurrentActivities.Select(t => t).ToArray();
            })
            .Until(OnError)
            .DisposedBy(subscriptions);

            SaveCommand = _publish.OnExecute(_ => new SaveAction());
            EditModeCommand = _publish.OnExecute(_ => new EditModeAction());

            // Marks the layout as changed as soon as any entry is tapped, before knowing whether
            // anything is deleted or edited.
            ActivitySelectedCommand = _publish.OnExecute<ActivityInfo, NavigationAction>(selected =>
            {
                HasUnsavedChanges = true;

                switch (CurrentEditMode)
                {
                    case EditSettingMode.Delete:
                        // In Delete mode, keeps every entry for which the != test against the
                        // tapped one holds, and returns null instead of a navigation action.
                        CurrentActivities = CurrentActivities.Where(activity => selected != activity).ToArray();
                        return null;
                    default:
                        // In any other mode, opens the builder with the tapped entry and its
                        // current index, which the builder save handler uses to write the edit
                        // back.
                        return _nav.Push<ActivityButtonBuilderPageModel, ActivityButtonBuilderPageModel.Cfg>(new ActivityButtonBuilderPageModel.Cfg
                        {
                            Activity = selected,
                            ArrayPosition = Array.IndexOf(CurrentActivities, selected)
                        });
                }
            });

            TenantSaveCommand = _publish.OnExecute(_ => new TenantSaveAction());

            return subscriptions;
        }

        /// <summary>
        /// Turns on the loading indicator before the update request, relying on the subscriptions
        /// set up in Show to turn it off again.
        /// </summary>
        private void UpdateFirmSettings(ActivityInfo[] buttons)
        {
            _publish(new ToggleIsLoading("Saving"));
            _app.User.UpdateMenuButtonsForTime(buttons);
        }

       
        /// <summary>
        /// Empty marker types: the commands publish them and OnReactionTo matches on the type
        /// alone.
        /// </summary>
        public class SaveAction : IAction, IEvent
        {

        }

        public class TenantSaveAction : IAction, IEvent
        {

        }

        public class EditModeAction : IAction, IEvent
        {

        }
    }
}
