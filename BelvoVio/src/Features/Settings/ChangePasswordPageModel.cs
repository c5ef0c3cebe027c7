/*
 * Page model for a change-password form. Configure must run before Show: it copies the title and
 * info text and picks the event to publish once a change succeeds. Show then sets the visibility
 * flags and rebuilds the save and done commands. SaveCommand publishes a ChangePasswordAttempt
 * carrying the three password fields and that chosen event. DoneCommand publishes the navigation
 * pop.
 */
using System;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;

namespace BelvoVio.Features.Settings
{  
    public class ChangePasswordPageModel : BelvoVio.Features.Navigation.Pages.OutputViewModel, BelvoVio.Features.Navigation.Pages.IViewModelWithCfg<ChangePasswordPageModel.Cfg>
    {
        private string _Title;
        public string Title
        {
            get => _Title;
            set
            {
                if (String.Equals(_Title, value, StringComparison.Ordinal)) return;

                _Title = value;

                OnPropertyChanged();
            }
        }

        private string _Info;
        public string Info
        {
            get => _Info;
            set
            {
                if (String.Equals(_Info, value, StringComparison.Ordinal)) return;

                _Info = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Show sets this flag to true when Title has visible text, and Show never sets it back to
        /// false.
        /// </summary>
        private bool _HasTitle;
        public bool HasTitle
        {
            get => _HasTitle;
            set
            {
                if (_HasTitle == value) return;

                _HasTitle = value;

                OnPropertyChanged();
            }
        }

        private bool _HasInfo;
        public bool HasInfo
        {
            get => _HasInfo;
            set
            {
                if (_HasInfo == value) return;

                _HasInfo = value;

                OnPropertyChanged();
            }
        }

        private string _OldPassword;
        public string OldPassword
        {
            get => _OldPassword;
            set
            {
                if (String.Equals(_OldPassword, value, StringComparison.Ordinal)) return;

                _OldPassword = value;

                OnPropertyChanged();
            }
        }

        private string _NewPassword;
        public string NewPassword
        {
            get => _NewPassword;
            set
            {
                if (String.Equals(_NewPassword, value, StringComparison.Ordinal)) return;

                _NewPassword = value;

                OnPropertyChanged();
            }
        }

        private string _ConfirmNewPassword;
        public string ConfirmNewPassword
        {
            get => _ConfirmNewPassword;
            set
            {
                if (String.Equals(_ConfirmNewPassword, value, StringComparison.Ordinal)) return;

                _ConfirmNewPassword = value;

                OnPropertyChanged();
            }
        }

        private ICommand _SaveCommand;
        public ICommand SaveCommand { get => _SaveCommand; private set { if (Equals(_SaveCommand, value)) return; _SaveCommand = value; OnPropertyChanged(); } }

        private ICommand _DoneCommand;
        public ICommand DoneCommand { get => _DoneCommand; private set { if (Equals(_DoneCommand, value)) return; _DoneCommand = value; OnPropertyChanged(); } }

        private Thickness _PopupPadding;
        public Thickness PopupPadding { get => _PopupPadding; private set { if (_PopupPadding == value) return; _PopupPadding = value; OnPropertyChanged(); } }

        public ChangePasswordPageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Change Password";
            // The popup's padding is fixed from the app constant when the model is built, and no
            // code here changes it.
            PopupPadding = AppConst.PopupPadding;
        }

        public void Configure(Cfg cfg)
        {
            Title = cfg.Title;
            Info = cfg.Info;
            // The default success event is a dialog alert that follows up with _nav.Pop(). That
            // call is made here, while Configure runs, and its result is built even when the
            // caller supplies its own event.
            _onPasswordChanged = cfg.OnPasswordChanged ?? new DialogAlert("Your password has been successfully changed", "Change Password", _nav.Pop());


        }

        /// <summary>
        /// Null until Configure runs. It is handed unchanged to every ChangePasswordAttempt that
        /// SaveCommand creates.
        /// </summary>
        IEvent _onPasswordChanged;

        public override IDisposable Show()
        {
            // Info that is null, empty or only whitespace leaves HasInfo as it was.
            if (!Info.IsNullOrWhitespace())
            {
                HasInfo = true;
            }

            if (!Title.IsNullOrWhitespace())
            {
                HasTitle = true;
            }
            // The lambda reads the password properties each time the command runs, not when Show
            // runs, so later edits are included. Each call to Show replaces both commands.
            SaveCommand = _publish.OnExecute(_ => new ChangePasswordAttempt(OldPassword, NewPassword, ConfirmNewPassword, _onPasswordChanged));

            DoneCommand = _publish.OnExecute(_ => _nav.Pop());
           

            // The base class's disposable is returned unchanged, so its subscriptions are ended
            // through it.
            return base.Show();
        }

        /// <summary>
        /// Every property is optional. A null OnPasswordChanged selects the default dialog alert in
        /// Configure.
        /// </summary>
        public class Cfg : PropertiesBasedCfg
        {
            public string Title { get; set; }
            public string Info { get; set; }

            public IEvent OnPasswordChanged { get; set; }
        }
    }
}
