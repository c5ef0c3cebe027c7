/*
 * Mirrors three stored settings into bindable properties and writes changes back. The two booleans
 * are saved by reactions to their own property changes. The submission mode is picked on a pushed
 * enum selection page and saved when its EnumSelected action comes back. Commands and reactions
 * are made in Show, so they are null before it runs and stop when the disposable it returns is
 * disposed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Controls;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Settings;

namespace BelvoVio.Features.Settings
{
    /// <summary>
    /// Page model for the display settings: submission mode, smart settings, suggested buttons,
    /// and a reset of every setting to its default.
    /// </summary>
    public class DisplaySettingsPageModel : RxnViewModel
    {
        private SubmissionType _submissionType;
        private bool _useSmartSettings;
        private bool _suggestCustomButtons;
        private ICommand _setSubmissionTypeCommand;
        private ICommand _resetToDefaultsCommand;

        /// <summary>
        /// The setter stores the value only on the page model; the stored setting changes only in
        /// the EnumSelected reaction.
        /// </summary>
        public SubmissionType SubmissionType
        {
            get { return _submissionType; }
            set
            {
                if (_submissionType == value) return;
                _submissionType = value;
                OnPropertyChanged();
            }
        }

        public bool UseSmartSettings
        {
            get { return _useSmartSettings; }
            set
            {
                if (_useSmartSettings == value) return;
                _useSmartSettings = value;
                OnPropertyChanged();
            }
        }

        public bool SuggestCustomButtons
        {
            get { return _suggestCustomButtons; }
            set
            {
                if (_suggestCustomButtons == value) return;
                _suggestCustomButtons = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command setters have no equality check, so they raise PropertyChanged on every
        /// assignment.
        /// </summary>
        public ICommand SetSubmissionTypeCommand
        {
            get { return _setSubmissionTypeCommand; }
            private set
            {
                _setSubmissionTypeCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ResetToDefaultsCommand
        {
            get { return _resetToDefaultsCommand; }
            private set
            {
                _resetToDefaultsCommand = value;
                OnPropertyChanged();
            }
        }

        public DisplaySettingsPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Display";
        }

        /// <summary>
        /// Shows the stored values; each change on the page is stored straight away. Reset asks
        /// first, because it clears every setting and signs the user out.
        /// </summary>
        public override IDisposable Show()
        {
            var disp = new CompositeDisposable();

            // Loaded afresh on every Show, so the page reflects settings changed elsewhere since
            // it was last shown.
            SubmissionType = _app.Settings.SubmissionType;
            UseSmartSettings = _app.Settings.UseSmartSetting;
            SuggestCustomButtons = _app.Settings.SuggestCustomButtons;

            // Each new value is written to the stored setting, which is named UseSmartSetting
            // there.
            this.OnReaction(p => p.UseSmartSettings)
                .Do(v => _app.Settings.UseSmartSetting = v)
                .Until(OnError)
                .DisposedBy(disp);

            this.OnReaction(p => p.SuggestCustomButtons)
                .Do(v => _app.Settings.SuggestCustomButtons = v)
                .Until(OnError)
                .DisposedBy(disp);

            // The picker receives the current mode as an int, together with the enum type, and
            // answers with EnumSelected.
            SetSubmissionTypeCommand = _publish.OnExecute(a => _nav.Push<RvEnumSelectionPageModel, RvEnumSelectionPageModel.Cfg>(new RvEnumSelectionPageModel.Cfg()
            {
                Title = "Submission Mode",
                DefaultValue = (int)SubmissionType,
                EnumType = typeof(SubmissionType)
            }));

            this.OnReactionTo<RvEnumSelectionPageModel.EnumSelected>()
                .Where(s => s.Selection.EnumType == typeof(SubmissionType))
                .Do(_ => _publish(_nav.Pop()))
                .UpdateUIWith(s =>
                {
                    // Stored here directly, since no property reaction saves SubmissionType as one
                    // does for the two booleans.
                    SubmissionType = (SubmissionType)s.Selection.Result;
                    _app.Settings.SubmissionType = SubmissionType;
                })
                .Until(OnError)
                .DisposedBy(disp);

            // The ResetAction is handed to the UserQuestion rather than published alone, so this
            // command by itself clears nothing.
            ResetToDefaultsCommand = _publish.OnExecute(_ => new UserQuestion("Reset every setting to its default? You will need to sign in again.", new ResetAction(), null, "Reset to Defaults"));

            return disp;
        }

        /// <summary>
        /// Clears every setting; handled by the user orchestrator, which then signs the user out.
        /// </summary>
        public class ResetAction : IUserAction
        {
        }
    }
}
