/*
 * Backs a login-details popup. Each Show reads the current user's name and tenant id from the app
 * controller into bindable properties, then builds a done command that pops the page, then runs
 * the base Show. Setters notify only on a real change.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;

namespace BelvoVio.Features.Settings
{
    public class LoginDetailsPageModel : OutputViewModel
    {
        string _userName;
        public string UserName
        {
            get => _userName;
            set
            {
                // Ordinal comparison, so a case-only difference still notifies; null to null
                // counts as equal and raises nothing.
                if (string.Equals(_userName, value, StringComparison.Ordinal)) return;
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }
        string _tenantId;
        public string TenantId
        {
            get => _tenantId;
            set
            {
                if (string.Equals(_tenantId, value, StringComparison.Ordinal)) return;
                _tenantId = value;
                OnPropertyChanged(nameof(TenantId));
            }
        }
        ICommand _doneCommand;
        public ICommand DoneCommand
        {
            get => _doneCommand;
            private set
            {
                // A command built by a later Show is a different instance, so bindings are
                // notified of it.
                if (Equals(_doneCommand, value)) return;
                _doneCommand = value;
                OnPropertyChanged(nameof(DoneCommand));
            }
        }
        Thickness _popupPadding;
        public Thickness PopupPadding
        {
            get => _popupPadding;
            private set
            {
                if (_popupPadding == value) return;
                _popupPadding = value;
                OnPropertyChanged(nameof(PopupPadding));
            }
        }
        public LoginDetailsPageModel(AppController app, INavigationService<IRxnPageModel> nav)
            : base(app, nav)
        {
            PageTitle = "Login Details";
            // The setter is private, so the padding is fixed once the model is built.
            PopupPadding = AppConst.PopupPadding;
        }
        public override IDisposable Show()
        {
            // Read on every Show, so showing again picks up a changed user.
            UserName = _app.User.UserName;
            TenantId = _app.User.TenantId;
            DoneCommand = _publish.OnExecute(_ => _nav.Pop(false));
            return base.Show();
        }
        /// <summary>
        /// Hide does nothing here, and the base Hide is not called.
        /// </summary>
        public override void Hide() {}
    }
}
