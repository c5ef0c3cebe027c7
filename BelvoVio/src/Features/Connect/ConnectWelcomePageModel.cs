/*
 * View model for the welcome page. Show creates the page's two commands and sets up its reactions.
 * Publishing ConnectStart swaps in the user's matter page or the matter list. Changes to
 * HideWelcomePage are copied into app settings. Each logo value sets LogoUrl and, if a matter
 * notification is stored, pushes that matter's page. Settings values fill WelcomeText. Every
 * subscription is added to the one CompositeDisposable that Show returns, so disposing it ends
 * them all.
 */
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using System;
using System.Reactive.Disposables;
using MelnoMex.Common.Client;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Matters.MatterList;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.Features.Connect
{
    public class ConnectWelcomePageModel : OutputViewModel
    {
        #region Change Tracked Properties

        private System.Windows.Input.ICommand continueCommand;
        public System.Windows.Input.ICommand ContinueCommand
        {
            get { return continueCommand; }
            set
            {
                // Assigning the same command again returns early and raises no change
                // notification.
                if (Equals(continueCommand, value)) { return; }
                continueCommand = value;
                OnPropertyChanged();
            }
        }

        private System.Windows.Input.ICommand contactUsCommand;
        public System.Windows.Input.ICommand ContactUsCommand
        {
            get { return contactUsCommand; }
            set
            {
                if (Equals(contactUsCommand, value)) { return; }
                contactUsCommand = value;
                OnPropertyChanged();
            }
        }

        private bool hideWelcomePage;
        public bool HideWelcomePage
        {
            get { return hideWelcomePage; }
            set
            {
                // Only a real change raises the notification that the HideWelcomePage reaction in
                // Show observes.
                if (hideWelcomePage == value) { return; }
                hideWelcomePage = value;
                OnPropertyChanged();
            }
        }

        private string logoUrl;
        public string LogoUrl
        {
            get { return logoUrl; }
            set
            {
                // The comparison ignores letter case, so "Logo.PNG" replacing "logo.png" counts as
                // unchanged: the old value is kept and nothing is raised.
                if (string.Equals(logoUrl, value, StringComparison.OrdinalIgnoreCase)) { return; }
                logoUrl = value;
                OnPropertyChanged();
            }
        }

        private string welcomeText;
        public string WelcomeText
        {
            get { return welcomeText; }
            set
            {
                // Text that differs only in letter case keeps the old value and raises no
                // notification.
                if (string.Equals(welcomeText, value, StringComparison.OrdinalIgnoreCase)) { return; }
                welcomeText = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors

        public ConnectWelcomePageModel(AppController app, INavigationService<IRxnPageModel> nav) : base(app, nav)
        {
            PageTitle = "Welcome";
        }

        #endregion

        #region Methods

        public override IDisposable Show()
        {
            // This collects every subscription made below so that the caller can end them with a
            // single Dispose.
            var disposable = new CompositeDisposable();
            // The command only publishes ConnectStart; the navigation happens in the ConnectStart
            // reaction below.
            ContinueCommand = _publish.OnExecute(s => new ConnectStart());
            // The Push result is published, and the false argument goes to Push unchanged.
            ContactUsCommand = _publish.OnExecute(x => _nav.Push<FirmContactPageModel>(false));

            // Continuing leaves the welcome page for the start page it stood in front of: the user's
            // one matter, or the matter list, shown like it without a navigation bar.
            this.OnReactionTo<ConnectStart>()
                .UpdateUIWith(s => _publish(_app.User.ConnectMatter != null
                    ? _nav.Swap<ConnectMainPageModel, ConnectMainPageModel.Cfg>(new ConnectMainPageModel.Cfg { Matter = _app.User.ConnectMatter })
                    : _nav.Swap<MattersListPageModel, MattersListPageModel.Cfg>(new MattersListPageModel.Cfg { TypeFilter = FilterOptionsType.All })))
                .Until(OnError)
                .DisposedBy(disposable);

            this.OnReactionTo(s => s.HideWelcomePage)
                .UpdateUIWith(s =>
                {
                    // This writes the property's current value to app settings.
                    _app.Settings.HideWelcomePage = HideWelcomePage;
                })
                .Until(OnError)
                .DisposedBy(disposable);

            _app.Firm
                .GetLogoSubscription(disposable)
                .UpdateUIWith(s =>
                {
                    // The stored-notification check runs inside the logo callback, so it waits for
                    // a logo value and runs again on each later one.
                    LogoUrl = s;
                    if (_app.Settings.MatterNotification != null)
                    {
                        // The matter page receives a MatterSummary holding only the Id and Title
                        // taken from the stored notification, along with the notification's Type.
                        var nav = _nav.Push<ConnectMainPageModel, ConnectMainPageModel.Cfg>(
                            new ConnectMainPageModel.Cfg
                            {
                                Matter = new MatterSummary
                                {
                                    Id = _app.Settings.MatterNotification.MatterId,
                                    Title = _app.Settings.MatterNotification.MatterTitle
                                },
                                Notification = _app.Settings.MatterNotification.Type
                            }, false);
                        // As with the Swap in the ConnectStart reaction, the navigation result is
                        // published.
                        _publish.Invoke(nav);
                    }
                })
                .Until(OnError)
                .DisposedBy(disposable);

            _app.Settings
                .Stream
                .UpdateUIWith(s => WelcomeText = s.WelcomeText.Replace("\r", "\r\n"))
                .Until(OnError)
                .DisposedBy(disposable);

            // This is called only after every subscription above is in place.
            _app.User.GetSettings();

            // The caller owns this value, and disposing it stops every reaction set up in Show.
            return disposable;
        }
        #endregion

        #region Events

        /// <summary>
        /// Published by ContinueCommand; Show reacts to it by leaving the welcome page.
        /// </summary>
        public class ConnectStart : IUserAction { }
        #endregion
    }
}
