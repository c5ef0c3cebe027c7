/*
 * Drives the login, session and password flows, turning user events into calls on AppController's
 * user service and turning the service's replies back into events. The constructor subscribes to
 * _app.User.UserSubscription, with one filter per reply type, and also to the error channel, the
 * notification streams and connectivity changes; each handler reports through _publish. The
 * Process methods start the work: login, logout, token refresh, password reset and change. Their
 * outcomes then come back through those subscriptions, so a request and its result are handled in
 * different places. ShouldPushNotifications carries the last matter notification from its stream
 * through to launch handling.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Common.Client.Extensions;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Client.Services;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Branding;
using BelvoVio.Features.Composition;
using static BelvoVio.Features.Composition.EventPublishingOsBridge;
using BelvoVio.Features.Connect;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Settings;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelvoVio.Features.Authentication
{
    public class UserAppOrchestrator : ReportsStatus, IEventProcessor<UserLoggingOut>, IEventProcessor<UserAttemptingLogin>, IEventProcessor<UserHasLoggedIn>, IEventProcessor<ResetUserPassword>,
        IEventProcessor<ChangePasswordAttempt>, IEventProcessor<AppResumed>, IEventProcessor<AppLaunched>, IEventProcessor<DisplaySettingsPageModel.ResetAction>, IEventPublisher<IEvent>
    {
        private readonly AppController _app;
        private readonly INavigationService<IRxnPageModel> _nav;
        private readonly IAppBrand _brand;
        private readonly IDevice _device;
        private Action<IEvent> _publish;
        /// <summary>
        /// Holds the last MatterNotification seen on AppConst.MatterNotificationStream. If it is
        /// not null at launch, it travels on UserHasLoggedIn together with NotificationAction.
        /// </summary>
        private MatterNotification ShouldPushNotifications;

        public UserAppOrchestrator(AppController app, INavigationService<IRxnPageModel> nav, IAppBrand brand, IDevice device)
        {
            _app = app;
            _nav = nav;
            _brand = brand;
            _device = device;
            // Subscriptions are wired up in the constructor, but their handlers call _publish, so
            // ConfigurePublishFunc must run before any result arrives.
            SetupUserSubscriptions();
        }

        /// <summary>
        /// Set in SetupUserSubscriptions and also handed out on UserHasLoggedIn. It opens the
        /// Connect main page for the notification's matter, but only when the user is logged in and
        /// the app version is Connect.
        /// </summary>
        public Action<MatterNotification> NotificationAction { get; set; }

        /// <summary>
        /// Each call adds another set of subscriptions and removes none, so every extra call makes
        /// each reply run its handler once more.
        /// </summary>
        public void SetupUserSubscriptions()
        {
            _app.User.UserSubscription
                .Where(s => s is LoginMutation)
                .Subscribe(s =>
                {
                    var login = s as LoginMutation;
                    // A 401 status gets a fixed wrong-credentials message. Any other error shows
                    // the server's ErrorDescription.
                    if (login.Login.IsError)
                    {
                        if (login.Login.StatusCode != 401)
                        {
                            _publish.Invoke(new UserError(login.Login.ErrorDescription));
                        }
                        else
                        {
                            _publish.Invoke(new UserError("We didn't recognise that email or password.\nPlease try again.\nFor security reasons, your account will be locked after multiple unsuccessful logins."));
                        }
                    }
                    else if (!login.Login.AuthenticationMethod.IsNullOrWhitespace())
                    {
                        // A non-blank AuthenticationMethod means the password was accepted but a
                        // second factor is needed. Loading is turned off for code entry, and
                        // UserHasLoggedIn waits for the MultiFactorLoginMutation reply.
                        _publish.Invoke(new RequireMultifactor());
                        _publish.Invoke(new ToggleOffLoading());
                    }
                    else
                    {
                        _publish.Invoke(new UserHasLoggedIn());
                    }
                });

            _app.User.UserSubscription
                .Where(s => s is ResendOtpMutation)
                .Subscribe(s =>
                {
                    var resendOtpMutation = s as ResendOtpMutation;
                    // A successful resend only shows an alert; login completes only through the
                    // MultiFactorLoginMutation handler below.
                    if (resendOtpMutation.ResendOtp.IsError)
                    {
                        _publish.Invoke(new UserError(resendOtpMutation.ResendOtp.ErrorDescription));
                    }
                    else
                    {
                        _publish.Invoke(new UserAlertMessage("Code resent", "A new authentication code has been sent for your account"));
                    }
                });

            _app.User.UserSubscription
                .Where(s => s is MultiFactorLoginMutation)
                .Subscribe(s =>
                {
                    var multifactorLogin = s as MultiFactorLoginMutation;
                    if (multifactorLogin.Otp.IsError)
                    {
                        _publish.Invoke(new UserError(multifactorLogin.Otp.ErrorDescription));
                    }
                    else
                    {
                        _publish.Invoke(new UserHasLoggedIn());
                    }
                });

            _app.User.UserSubscription
                .Where(s => s is ConnectAppUserQuery || s is AppUserQuery)
                .Subscribe(s =>
                {
                    // General materials are requested for every reply of either user query type,
                    // before the password-change check.
                    _app.Firm.GetGeneralMaterials();

                    // The cast gives null for the other query type, so ?. together with == true
                    // makes that check false instead of throwing. At most one of the two checks
                    // can match a given reply.
                    if ((s as ConnectAppUserQuery)?.AppUser.ChangePassword == true)
                    {
                        _publish.Invoke((_nav.Push<ChangePasswordPageModel>(false)));
                    }

                    if ((s as AppUserQuery)?.AppUser.ChangePassword == true)
                    {
                        _publish.Invoke((_nav.Push<ChangePasswordPageModel>(false)));
                    }
                });

            _app.User.UserSubscription
                .Where(s => s is RefreshMutation)
                .Subscribe(s =>
                    {
                        var refreshMutation = s as RefreshMutation;

                        // A failed refresh reports its error and then logs the user out. A
                        // successful refresh publishes nothing here.
                        if (refreshMutation.RefreshToken.IsError)
                        {
                            _publish.Invoke(new UserError(refreshMutation.RefreshToken.ErrorDescription));
                            _publish.Invoke(new UserLoggingOut());
                        }
                    });
            
            _app.User.UserSubscription
                .Where(s => s is ChangePasswordMutation)
                .Subscribe(s =>
                {
                    var changePasswordMutation = s as ChangePasswordMutation;

                    // StatusCode 0 counts as success: an alert is shown, then the change-password
                    // page is popped. Any other code shows Message.
                    if (changePasswordMutation.ChangePassword.StatusCode == 0)
                    {
                        _publish.Invoke(new UserAlertMessage("", "Password Changed"));
                        _publish.Invoke(_nav.Pop(false));
                    }
                    else
                    {
                        _publish.Invoke(new UserError(changePasswordMutation.ChangePassword.Message));
                    }
                });

            _app.User.UserSubscription
                .Where(s => s is RequestNewPasswordMutation)
                .Subscribe(s =>
                {
                    
                });

            _app.User.UserSubscription
                .Where(s => s is NoteSubjectQuery)
                .Subscribe(s =>
                {
                    var noteSubjects = s as NoteSubjectQuery;
                    // Replaces the stored list on each reply, and a request is made after every
                    // login and resume.
                    _app.Settings.NoteSubjects = noteSubjects.NoteSubjects.NoteSubject;
                });

            _app.ErrorChannel.Subscribe(s =>
            {
                // Loading is turned off once per error batch, before the individual messages are
                // checked.
                _publish.Invoke(new ToggleOffLoading());
                
                s.Errors.ForEach(error =>
                {
                    // If the failing request was itself a refresh, or no refresh token is stored,
                    // the user is logged out. This stops a failed refresh from starting another
                    // refresh. Otherwise a token refresh is started.
                    if (error.Message.Contains("Not Authenticated"))
                    {
                        if (s.Data?.GetType() == typeof(BelvoVio.GraphQL.Client.Mutation.RefreshMutation))
                        {
                            _publish.Invoke(new UserLoggingOut());
                        }
                        else if (_app.User.RefreshToken.IsNullOrWhitespace())
                        {
                            _publish.Invoke(new UserLoggingOut());
                        }
                        else
                        {
                            _app.User.RefreshAccessToken();
                        }
                    }

                    // The three checks are separate substring matches, so a message containing
                    // several of these phrases publishes several events.
                    if (error.Message.Contains("Connection refused"))
                    {
                        _publish.Invoke(new UserError("There has been a problem with the server, please try again later"));
                    }

                    if (error.Message.Contains("Unable to resolve host"))
                    {
                        _publish.Invoke(new UserError("We are having trouble connecting, double check your internet, and contact an administrator if problems persist"));
                    }
                });
            });

            // NOTIFICATIONS
            AppConst.NotificationSubscription.Subscribe(a =>
            {
                // The token is copied to the user service whenever it is present, but it is
                // registered only while a user is logged in. For users not yet logged in,
                // Process(UserHasLoggedIn) registers it after login.
                if (!AppConst.NotificationToken.IsNullOrWhitespace())
                {
                    _app.User.NotificationToken = AppConst.NotificationToken;
                }

                if (!AppConst.NotificationToken.IsNullOrWhitespace() && _app.User.LoggedIn)
                {
                    _app.User.RegisterForNotifications(AppConst.NotificationToken);
                }
            });

            NotificationAction = new Action<MatterNotification>(n =>
            {
                if (_app.User.LoggedIn && AppConst.AppVersion.IsConnect())
                {
                    _publish.Invoke(
                        _nav.Push<ConnectMainPageModel, ConnectMainPageModel.Cfg>(
                            new ConnectMainPageModel.Cfg()
                            {
                                Matter = new MatterSummary()
                                {
                                    Id = n.MatterId,
                                    Title = n.MatterTitle
                                }
                            }, false));
                }
            });

            AppConst.MatterNotificationStream.Subscribe(notification =>
            {
                ShouldPushNotifications = notification;
                _app.Settings.MatterNotification = notification;

                // On iOS the action always runs; on other platforms it runs only when the
                // notification is not flagged FromBackground. In both cases the notification is
                // kept so that AppLaunched can pass it on.
                if (Device.OS == TargetPlatform.iOS || !notification.FromBackground)
                {
                    NotificationAction(notification);
                }
            });

            // CONNECTIVITY
            Connectivity.ConnectivityChanged += (sender, e) => { _publish(new ConnectivityNotification()); };
        }

        public IObservable<IEvent> Process(UserLoggingOut @event)
        {
            return RrObservable.Create<IEvent>(() => { _app.User.Logout(); });
        }

        public IObservable<IEvent> Process(UserAttemptingLogin @event)
        {
            return RrObservable.Create<IEvent>(() => { _app.User.Login(@event); });
        }

        public IObservable<IEvent> Process(UserHasLoggedIn @event)
        {
            return RrObservable.Create<IEvent>(() =>
            {
                // LoggedIn is set before the follow-up requests. From then on, tokens arriving on
                // NotificationSubscription are registered straight away.
                _app.User.LoggedIn = true;
                _app.User.GetSettings();
                _app.User.GetNoteSubjects();

                if (!AppConst.NotificationToken.IsNullOrWhitespace())
                {
                    _app.User.RegisterForNotifications(AppConst.NotificationToken);
                }

                // Connect builds request Connect user data; all other builds request admin data.
                if (AppConst.AppVersion.IsConnect())
                {
                    _app.User.GetConnectUserData();
                }
                else
                {
                    _app.User.GetAdmin();
                }
            });
        }

        public IObservable<IEvent> Process(ResetUserPassword @event)
        {
            // The request is sent and the same message is returned whatever happens.
            // RequestNewPasswordMutation replies reach only an empty handler, so the user sees the
            // same text whether or not the account exists.
            _app.User.RequestNewPassword(@event.Email, @event.Tenant);

            return new UserError("If you are a registered user an email will be sent to you with your new password", "").ToObservable();
        }

        public IObservable<IEvent> Process(ChangePasswordAttempt @event)
        {
            // Only the confirmation is checked for being empty. An empty NewPassword with a
            // non-empty confirmation fails the match check instead. A valid pair returns null, and
            // the outcome arrives through the ChangePasswordMutation subscription.
            if (string.IsNullOrEmpty(@event.NewPasswordConfirm))
            {
                return new UserError("New password is required").ToObservable();
            }

            if (@event.NewPassword != @event.NewPasswordConfirm)
            {
                return new UserError("Passwords should match").ToObservable();
            }

            _app.User.ChangePassword(@event);

            return null;
        }

        public void ConfigurePublishFunc(Action<IEvent> eventFunc)
        {
            _publish = eventFunc;
        }

        public IObservable<IEvent> Process(AppResumed @event)
        {
            // This runs at once, before the returned observable: a logged-in user with no refresh
            // token is logged out, otherwise the token is refreshed if it has expired. Settings
            // and note subjects are requested inside the returned observable, again only while
            // logged in.
            if (_app.User.LoggedIn)
            {
                if (_app.User.RefreshToken.IsNullOrWhitespace())
                {
                    _publish(new UserLoggingOut());
                }
                else
                {
                    _app.User.RefreshTokenIfExpired();
                }
            }

            return RrObservable.Create<IEvent>(() =>
            {
                if (_app.User.LoggedIn)
                {
                    _app.User.GetSettings();
                    _app.User.GetNoteSubjects();
                }
            });
        }

        public IObservable<IEvent> Process(AppLaunched @event)
        {
            try
            {
                var latestVersion = AppConst.Version.GetLatestVersionNumber(AppConst.BundleName).WaitR();
                // An empty latest-version string skips the comparison, and Windows never gets the
                // update prompt.
                if (latestVersion != "" && Device.OS != TargetPlatform.Windows)
                {
                    var webVersion = new Version(latestVersion);
                    var installedVersion = new Version(AppConst.Version.InstalledVersionNumber);
                    // For example, latest "2.1.0" against installed "2.0.5" compares as greater
                    // and publishes UpdateApp; "2.0.5" against "2.0.5" does not.
                    if (webVersion > installedVersion)
                    {
                        _publish(new UpdateApp());
                    }
                }
            }
            catch (Exception)
            {
            }

            // A logged-in user gets a token refresh and UserHasLoggedIn, with the pending
            // notification attached if one was seen. Otherwise UserLoggingOut is published.
            if (_app.User.LoggedIn)
            {
                _app.User.RefreshAccessToken();

                if (ShouldPushNotifications != null)
                {
                    _publish(new UserHasLoggedIn(){NotificationAction = NotificationAction, NotificationToPush = ShouldPushNotifications});
                    
                }
                else
                {
                    _publish(new UserHasLoggedIn());
                }
                
            }
            else
            {
                _publish(new UserLoggingOut());
            }
            return RrObservable.Create(()=> null as IObservable<IEvent>);
        }

        public IObservable<IEvent> Process(DisplaySettingsPageModel.ResetAction @event)
        {
            // Settings are cleared before UserLoggingOut is published, so the logout runs with the
            // stored settings already gone.
            _app.Settings.ClearSettings();
            _publish(new UserLoggingOut());
            
            return RrObservable.Create(()=> null as IObservable<IEvent>);
        }
    }
}
