/*
 * Backs a login page: it holds the tenant, user name, password and multifactor fields the view
 * binds to, and turns user actions into published events. The constructor seeds fixed values and
 * the service host, but no command exists until Show runs. Show reloads the stored user details,
 * builds each command on the shared _publish channel, and subscribes reactions that flip UI flags
 * when login, error, multifactor or back events arrive. Each subscription is added to the
 * CompositeDisposable that Show returns, so disposing it ends them all. A service URL flows from
 * the picker index to ServiceUrl, then into ServiceUrlChanged, which writes it to _app.User.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Services;
using MelnoMex.BelvoVio.Domain;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Authentication;
using BelvoVio.Features.Branding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using Xamarin.Forms;
namespace BelvoVio.Features.Authentication
{
    public class LoginPageModel : RxnViewModel
    {
        /// <summary>
        /// Hosts chosen by picker entries 1, 2 and 3 in ServicePickerChanged; productionUrl is also
        /// the fallback whenever no URL is set.
        /// </summary>
        const string productionUrl = "https://api.service.example";
        const string testUrl = "https://test.service.example:8080";
        const string devUrl = "https://dev.service.example:8080";
        private readonly IRvServiceHostConfiguration _cfg;
        private readonly IAuthenticationServiceConfiguration _serviceCfg;

        private string tenant;
        private string userName;
        private ImageSource logo;
        private string password;
        private bool rememberMe;
        private string version;
        private bool isRegisterMode;
        private bool isLoginMode;
        private string registerLabelText;
        private bool showServicesOption;
        private int serviceURLPickerIndex;
        private string serviceUrl;
        private bool isLoggingIn;
        private bool canReset;
        private bool multifactorMode;
        private string authCode;
        private string verificationMessage;
        private ICommand loginCommand;
        private ICommand forgotPasswordCommand;
        private ICommand testModeCommand;
        private ICommand authenticationCommand;
        private ICommand resendAuth;
        private ICommand backCommand;

        /// <summary>
        /// Like every property here, the setter returns early on an equal value, so reassigning the
        /// same value raises no change notification and fires none of the reactions that watch the
        /// property.
        /// </summary>
        public string Tenant
        {
            get { return tenant; }
            set
            {
                if (String.Equals(tenant, value, StringComparison.Ordinal)) { return; }
                tenant = value;
                OnPropertyChanged("Tenant");
            }
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                if (String.Equals(userName, value, StringComparison.Ordinal)) { return; }
                userName = value;
                OnPropertyChanged("UserName");
            }
        }

        public ImageSource Logo
        {
            get { return logo; }
            private set
            {
                if (Equals(logo, value)) { return; }
                logo = value;
                OnPropertyChanged("Logo");
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (String.Equals(password, value, StringComparison.Ordinal)) { return; }
                password = value;
                OnPropertyChanged("Password");
            }
        }

        public bool RememberMe
        {
            get { return rememberMe; }
            set
            {
                if (rememberMe == value) { return; }
                rememberMe = value;
                OnPropertyChanged("RememberMe");
            }
        }

        public string Version
        {
            get { return version; }
            private set
            {
                if (String.Equals(version, value, StringComparison.Ordinal)) { return; }
                version = value;
                OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// Empty marker published by TestModeCommand. Its reaction in Show reveals the service
        /// picker and forces register mode.
        /// </summary>
        public class EnableTestMode : IAction, IEvent
        {

        }

        public bool IsRegisterMode
        {
            get { return isRegisterMode; }
            private set
            {
                if (isRegisterMode == value) { return; }
                isRegisterMode = value;
                OnPropertyChanged("IsRegisterMode");
            }
        }

        public bool IsLoginMode
        {
            get { return isLoginMode; }
            private set
            {
                if (isLoginMode == value) { return; }
                isLoginMode = value;
                OnPropertyChanged("IsLoginMode");
            }
        }

        public string RegisterLabelText
        {
            get { return registerLabelText; }
            private set
            {
                if (String.Equals(registerLabelText, value, StringComparison.Ordinal)) { return; }
                registerLabelText = value;
                OnPropertyChanged("RegisterLabelText");
            }
        }

        public bool ShowServicesOption
        {
            get { return showServicesOption; }
            private set
            {
                if (showServicesOption == value) { return; }
                showServicesOption = value;
                OnPropertyChanged("ShowServicesOption");
            }
        }

        /// <summary>
        /// Because of the equality guard, choosing the entry that is already selected raises
        /// nothing, so ServicePickerChanged does not run again for it.
        /// </summary>
        public int ServiceURLPickerIndex
        {
            get { return serviceURLPickerIndex; }
            set
            {
                if (serviceURLPickerIndex == value) { return; }
                serviceURLPickerIndex = value;
                OnPropertyChanged("ServiceURLPickerIndex");
            }
        }

        public string ServiceUrl
        {
            get { return serviceUrl; }
            set
            {
                if (string.Equals(serviceUrl, value, System.StringComparison.Ordinal)) { return; }
                serviceUrl = value;
                OnPropertyChanged("ServiceUrl");
            }
        }

        public bool IsLoggingIn
        {
            get { return isLoggingIn; }
            private set
            {
                if (isLoggingIn == value) { return; }
                isLoggingIn = value;
                OnPropertyChanged("IsLoggingIn");
            }
        }

        /// <summary>
        /// Set in three places: the IsRegisterMode reaction, the UserName reaction and the
        /// RequireMultifactor reaction. It is false whenever tenant or user name is blank or
        /// MultifactorMode is on.
        /// </summary>
        public bool CanReset
        {
            get { return canReset; }
            set
            {
                if (canReset == value) { return; }
                canReset = value;
                OnPropertyChanged("CanReset");
            }
        }

        /// <summary>
        /// Turned on by RequireMultifactor and off by BackAction. While it is on, both CanReset
        /// computations yield false.
        /// </summary>
        public bool MultifactorMode
        {
            get { return multifactorMode; }
            set
            {
                if (multifactorMode == value) { return; }
                multifactorMode = value;
                OnPropertyChanged("MultifactorMode");
            }
        }

        public string AuthCode
        {
            get { return authCode; }
            set
            {
                if (String.Equals(authCode, value, StringComparison.Ordinal)) { return; }
                authCode = value;
                OnPropertyChanged("AuthCode");
            }
        }

        public string VerificationMessage
        {
            get { return verificationMessage; }
            set
            {
                if (string.Equals(verificationMessage, value, System.StringComparison.Ordinal)) { return; }
                verificationMessage = value;
                OnPropertyChanged("VerificationMessage");
            }
        }

        /// <summary>
        /// Published by BackCommand; its reaction only clears MultifactorMode.
        /// </summary>
        public class BackAction : IAction, IEvent
        { }

        /// <summary>
        /// Published by AuthenticationCommand; its reaction submits AuthCode as the second login
        /// factor.
        /// </summary>
        public class AuthenticationAction : IAction, IEvent
        { }

        /// <summary>
        /// Published by ResendAuth; its reaction asks _app.User to send the code again.
        /// </summary>
        public class ResendAuthAction : IAction, IEvent
        { }

        public ICommand LoginCommand
        {
            get { return loginCommand; }
            private set
            {
                if (Equals(loginCommand, value)) { return; }
                loginCommand = value;
                OnPropertyChanged("LoginCommand");
            }
        }

        public ICommand ForgotPasswordCommand
        {
            get { return forgotPasswordCommand; }
            private set
            {
                if (Equals(forgotPasswordCommand, value)) { return; }
                forgotPasswordCommand = value;
                OnPropertyChanged("ForgotPasswordCommand");
            }
        }

        public ICommand TestModeCommand
        {
            get { return testModeCommand; }
            private set
            {
                if (Equals(testModeCommand, value)) { return; }
                testModeCommand = value;
                OnPropertyChanged("TestModeCommand");
            }
        }

        public ICommand AuthenticationCommand
        {
            get { return authenticationCommand; }
            private set
            {
                if (Equals(authenticationCommand, value)) { return; }
                authenticationCommand = value;
                OnPropertyChanged("AuthenticationCommand");
            }
        }

        public ICommand ResendAuth
        {
            get { return resendAuth; }
            private set
            {
                if (Equals(resendAuth, value)) { return; }
                resendAuth = value;
                OnPropertyChanged("ResendAuth");
            }
        }

        public ICommand BackCommand
        {
            get { return backCommand; }
            private set
            {
                if (Equals(backCommand, value)) { return; }
                backCommand = value;
                OnPropertyChanged("BackCommand");
            }
        }

        /// <summary>
        /// Seeds values that do not depend on stored user data. For example, an info.Version of
        /// "2.1" gives a Version of "Version 2.1".
        /// </summary>
        public LoginPageModel(AppController app, IAppBrand brand, INavigationService<IRxnPageModel> nav, IMelnoMexSystemInfo info,
                              IRvServiceHostConfiguration cfg, IAuthenticationServiceConfiguration serviceCfg)
            : base(app, nav)
        {
            Logo = brand.Logo;
            _cfg = cfg;
            _serviceCfg = serviceCfg;
            Version = "Version " + info.Version;
            // Defaults to true, and the value travels with every login, multifactor and resend
            // request.
            RememberMe = true;
            // The session starts on the stored host (production when none is stored) before Show
            // runs, so a target is set even if Show never overrides it.
            ServiceUrlChanged(_app.User.AccessUrl);
            // Holds no user name here; LoginCommand appends UserName when a login starts.
            VerificationMessage = "The verification code has been sent to";
            // Stays hidden until an EnableTestMode event arrives.
            ShowServicesOption = false;
        }

        public override IDisposable Show()
        {
            // feature scope
            var onDispose = new CompositeDisposable();

            // Null stored values become "", so the IsNullOrWhitespace checks below and the string
            // comparisons in the setters never see null.
            ServiceUrl = _app.User.AccessUrl ?? "";
            Tenant = _app.User.TenantId ?? "";
            UserName = _app.User.UserName ?? "";
            // With no stored tenant the page opens in register mode; with one it opens in login
            // mode.
            IsRegisterMode = Tenant.IsNullOrWhitespace();

            // updates
            this.OnReaction(p => p.IsRegisterMode, true)
                .UpdateUIWith(isRegistered =>
                {
                    IsRegisterMode = isRegistered;
                    IsLoginMode = !IsRegisterMode;
                    CanReset = !Tenant.IsNullOrWhitespace() && !UserName.IsNullOrWhitespace() && !MultifactorMode;
                    RegisterLabelText = isRegistered ? "Register" : "Login";
                })
                .Until(OnError)
                .DisposedBy(onDispose);

            //commands
            var isLoginEnabled = this.OnReaction(true, RxRvApp.UIScheduler, p => p.Tenant, p => p.Password, p => p.UserName, p => p.IsLoggingIn)
                .Select(w => !IsLoggingIn && w.Values.All(v => v != null && !v.ToString().IsNullOrWhitespace()));

            // Checks each field again and publishes a UserError for the first one that is blank.
            // Otherwise it sets IsLoggingIn, which disables this command through isLoginEnabled,
            // and publishes UserAttemptingLogin. IsLoggingIn is cleared only by the UserError and
            // ToggleOffLoading reactions.
            LoginCommand = _publish.OnExecute<IEvent>(_ =>
                                              {
                                                  if (Tenant.IsNullOrWhitespace()) { return new UserError("Must enter a Tenant"); }

                                                  if (UserName.IsNullOrWhitespace()) { return new UserError("Must enter a Username"); }

                                                  if (Password.IsNullOrWhitespace()) { return new UserError("Must enter a Password"); }

                                                  IsLoggingIn = true;
                                                  VerificationMessage = "The verification code has been sent to " + UserName;

                                                  // In register mode, SaveTelemetry(false) is called
                                                  // on the user before the login attempt is published.
                                                  if (IsRegisterMode) {  _app.User.SaveTelemetry(false); }

                                                  return new UserAttemptingLogin(Tenant, UserName, Password, RememberMe);
                                              }, isLoginEnabled);

            // Unlike login, this ignores IsLoggingIn, so a password reset can be requested while a
            // login is running.
            var isResetEnabled = this.OnReaction(true, RxRvApp.UIScheduler, p => p.Tenant, p => p.UserName)
                .Select(w => w.Values.All(v => v != null && !v.ToString().IsNullOrWhitespace()));
            // Publishes a question rather than the reset itself: ResetUserPassword is carried
            // inside the UserQuestion. For example, the user name "bob" gives "Do you want to
            // reset bob's password?".
            ForgotPasswordCommand = _publish.OnExecute(_ => new UserQuestion("Do you want to reset {0}'s password?".FormatWith(UserName),
                                                                             new ResetUserPassword(Tenant, UserName), null, "Forgot Password"),
                                                        isResetEnabled);

            // Neither command has an enable condition, so both can always be executed.
            TestModeCommand = _publish.OnExecute(_ => new EnableTestMode());
            BackCommand = _publish.OnExecute(_ => new BackAction());

            // Watches only UserName. A tenant change reaches CanReset only through the
            // IsRegisterMode reaction.
            this.OnReaction(o => o.UserName).UpdateUIWith(o =>
            {
                if (!Tenant.IsNullOrWhitespace() && !UserName.IsNullOrWhitespace())
                {
                    CanReset = !MultifactorMode;
                }
                else
                {
                    CanReset = false;
                }

            }).Until(OnError).DisposedBy(onDispose);

            // Also catches the validation errors LoginCommand returns. Those are raised before
            // IsLoggingIn is set, so clearing it then changes nothing.
            OnReactionTo<UserError>().UpdateUIWith(s =>
            {
                IsLoggingIn = false;
            }).Until(OnError).DisposedBy(onDispose);

            // Forcing register mode triggers the IsRegisterMode reaction, so IsLoginMode becomes
            // false and the label becomes "Register".
            OnReactionTo<EnableTestMode>().UpdateUIWith(s =>
            {
                ShowServicesOption = true;
                IsRegisterMode = true;
            }).Until(OnError).DisposedBy(onDispose);

            OnReactionTo<ToggleOffLoading>().UpdateUIWith(s =>
            {
                IsLoggingIn = false;
            }).Until(OnError).DisposedBy(onDispose);

            // Switches to code entry. CanReset is forced off so no reset is offered during the
            // multifactor step.
            OnReactionTo<RequireMultifactor>().UpdateUIWith(s =>
            {
                MultifactorMode = true;
                CanReset = false;
            }).Until(OnError).DisposedBy(onDispose);

            // CanReset is not restored here. It comes back only on the next UserName or
            // IsRegisterMode change.
            OnReactionTo<BackAction>().UpdateUIWith(s =>
            {
                MultifactorMode = false;
            }).Until(OnError).DisposedBy(onDispose);

            // Both commands publish one fixed instance on every execute and have no enable
            // condition. The reactions below do the work.
            AuthenticationCommand = _publish.OnExecute(new AuthenticationAction());
            ResendAuth = _publish.OnExecute(new ResendAuthAction());

            OnReactionTo<ResendAuthAction>().UpdateUIWith(s =>
            {
                _app.User.ResendOtp(RememberMe);
            }).Until(OnError).DisposedBy(onDispose);


            OnReactionTo<AuthenticationAction>().UpdateUIWith(s =>
            {
                // The multifactor attempt goes straight to _app.User.Login instead of through the
                // publish channel. IsLoggingIn is set after that call returns.
                _app.User.Login(new UserAttemptingMultifactorAuthentication(AuthCode, RememberMe));
                IsLoggingIn = true;
            }).Until(OnError).DisposedBy(onDispose);

            // The selector reads ServiceUrl from this page model, so every change to it, whether
            // typed in or set by the picker, is passed on to ServiceUrlChanged.
            this.OnReaction(o => ServiceUrl)
                .Do(ServiceUrlChanged).Until(OnError).DisposedBy(onDispose);

            this.OnReaction(o => o.ServiceURLPickerIndex).Do(ServicePickerChanged).Until(OnError).DisposedBy(onDispose);

            return onDispose;
        }

        /// <summary>
        /// Switches on the current ServiceURLPickerIndex. Index 0 or any value outside 1 to 3
        /// leaves ServiceUrl unchanged. For example, index 2 sets testUrl, and the ServiceUrl
        /// reaction then stores it through ServiceUrlChanged.
        /// </summary>
        void ServicePickerChanged(int value)
        {
            switch (ServiceURLPickerIndex)
            {
                case 1:
                    ServiceUrl = productionUrl;
                    break;
                case 2:
                    ServiceUrl = testUrl;
                    break;
                case 3:
                    ServiceUrl = devUrl;
                    break;
            }
        }

        /// <summary>
        /// An empty or whitespace url clears the stored AccessUrl but still points the session at
        /// the production host. Because Show sets ServiceUrl to "" when no url was saved, a first
        /// run always talks to productionUrl without saving it as the user's choice.
        /// </summary>
        void ServiceUrlChanged(string url)
        {
            if (url.IsNullOrWhitespace())
            {
                _app.User.AccessUrl = null;
                _app.User.SetAccessUrl(productionUrl);
            }
            else
            {
                // A non-blank URL is both stored and applied, so the next Show restores it into
                // ServiceUrl from AccessUrl.
                _app.User.AccessUrl = url;
                _app.User.SetAccessUrl(url);
            }
        }
    }
}
