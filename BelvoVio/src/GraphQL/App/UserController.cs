/*
 * Keeps the signed-in user's session and profile in a settings store and drives the GraphQL calls
 * that create, refresh and end that session. Each profile value is a property that reads and
 * writes a named string through Get and Set, so values survive restarts; bools, GUIDs, dates and
 * matters are converted to and from text on the way. Most request methods queue work on the
 * injected scheduler, block on the client task with Wait, push each successful result to
 * UserSubscription and hand failures to the error action. The constructor restores a stored
 * session into the shared GraphClient and installs a reauthentication callback that refreshes the
 * token when expiry is near.
 */
namespace BelvoVio.GraphQL.App
{
    using Acr.UserDialogs;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Concurrency;
    using System.Reactive.Subjects;
    using Newtonsoft.Json;
    using MelnoMex.Common.Client.Extensions;
    using Features.Authentication;
    using Features.Settings;
    using GraphQL.Client;
    using GraphQL.Client.Models.Matter;
    using GraphQL.Client.Models.User;
    using GraphQL.Client.Mutation;
    using GraphQL.Client.Query;
    using GraphQL.Client.Query.Result;
    using GraphQL.Client.Query.Generic;
    using GraphQL.Settings;
    using Splat;
    using System.Reactive.Linq;
    using MelnoMex.Interfaces.Client;
    using MelnoMex.Interfaces.Client.Extensions;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using BelvoVio.Common;

    public class UserController
    {
        /// <summary>
        /// Each successful query or mutation result is pushed here as an IGraphObject, and
        /// subscribers tell results apart by their concrete type. Multi-factor login publishes even
        /// when the response carries an error, so subscribers must check that field themselves.
        /// </summary>
        public Subject<IGraphObject> UserSubscription;
        private readonly ConfigurationProvider _configProvider;
        private readonly IScheduler _scheduler;
        /// <summary>
        /// In-memory copy of the stored TokenExpiry. The expiry checks load it on first use, and
        /// the TokenExpiry setter keeps it current, so the checks need not reparse the stored text
        /// each time.
        /// </summary>
        private DateTime? _tokenExpiry;
        private readonly SettingsProvider _settings;
        private readonly Action<GraphResult<IGraphObject>> _onErrorAction;
        /// <summary>
        /// True only on Windows; GetSettings uses it to decide whether list-valued settings are
        /// written to LocalDb rows.
        /// </summary>
        private readonly bool _storeInDb;
        /// <summary>
        /// Lock object for RefreshAccessToken, so concurrent callers run one refresh at a time.
        /// </summary>
        object RefreshLock { get; set; }

        /// <summary>
        /// Fields are assigned before DeviceId and LoggedIn are read, because those properties go
        /// through _settings and would fail without it.
        /// </summary>
        public UserController(IScheduler scheduler,
            Action<GraphResult<IGraphObject>> onErrorAction,
            ConfigurationProvider configProvider, SettingsProvider settings)
        {
            RefreshLock = new object();
            _scheduler = scheduler;
            _onErrorAction = onErrorAction;
            _configProvider = configProvider;
            UserSubscription =
                new Subject<IGraphObject>();
            _settings = settings;
            _storeInDb = Device.OS == TargetPlatform.Windows;

            // A device id is created once and persisted through the DeviceId setter, so later
            // instances read back the same GUID and the server sees a stable device.
            if (DeviceId == null)
            {
                DeviceId = Guid.NewGuid();
            }

            // When a session was stored, the URL, token and user identity are restored into the
            // GraphClient singleton before any request is made.
            if (LoggedIn)
            {
                SetAccessUrl(AccessUrl);
                GraphClient.Instance.UpdateToken(AccessToken);
                GraphClient.Instance.SetUser(UserName, TenantId, DeviceId);

                // Registered with the client as its reauth action. It refreshes synchronously
                // through RefreshAccessTokenOnUi on the calling thread rather than through the
                // scheduler.
                GraphClient.Instance.SetReauthAction(() =>
                {
                    // The cache is filled from storage on first use. If storage holds no expiry,
                    // the cache stays null and no refresh is attempted.
                    if (!_tokenExpiry.HasValue)
                    {
                        _tokenExpiry = TokenExpiry;
                    }

                    // Refreshes when the expiry has passed or is less than ten minutes away. For
                    // an expiry of 12:00, a check at 11:52 leaves 8 minutes and refreshes, while a
                    // check at 11:45 leaves 15 minutes and does nothing.
                    if (_tokenExpiry.HasValue && (_tokenExpiry < DateTime.Now ||
                                                  (_tokenExpiry - DateTime.Now) < TimeSpan.FromMinutes(10)))
                    {
                        RefreshAccessTokenOnUi();
                    }
                });
            }
        }

        /// <summary>
        /// Uses the same expiry test as the reauth callback, but calls RefreshAccessToken, which
        /// runs the mutation on the scheduler under RefreshLock and waits for its outcome.
        /// </summary>
        public void RefreshTokenIfExpired()
        {
            if (!_tokenExpiry.HasValue)
            {
                _tokenExpiry = TokenExpiry;
            }

            if (_tokenExpiry.HasValue && (_tokenExpiry < DateTime.Now ||
                                          (_tokenExpiry - DateTime.Now) < TimeSpan.FromMinutes(10)))
            {
                RefreshAccessToken();
            }
        }

        #region Settings

        /// <summary>
        /// Each property in this region maps to a settings key of the same name, and strings are
        /// stored as they are.
        /// </summary>
        public string UserName
        {
            get { return Get("UserName"); }
            set { Set("UserName", value); }
        }

        public string FriendlyName
        {
            get { return Get("FriendlyName"); }
            set { Set("FriendlyName", value); }
        }

        public string TenantId
        {
            get { return Get("TenantId"); }
            set { Set("TenantId", value); }
        }

        public string AccessUrl
        {
            get { return Get("AccessUrl"); }
            set { Set("AccessUrl", value); }
        }

        public bool IsAdmin
        {
            // Stored as JSON text by ToJson and read back through AsBool; IsInternal and ShowFees
            // use the same pair.
            get { return Get("IsAdmin").AsBool(); }
            set { Set("IsAdmin", value.ToJson()); }
        }

        public bool IsInternal
        {
            get { return Get("IsInternal").AsBool(); }
            set { Set("IsInternal", value.ToJson()); }
        }

        public bool ShowFees
        {
            get { return Get("ShowFees").AsBool(); }
            set { Set("ShowFees", value.ToJson()); }
        }

        /// <summary>
        /// Stored as the Guid's text. Assigning null stores an empty string, since a
        /// Nullable&lt;Guid&gt; without a value formats as empty.
        /// </summary>
        public Guid? DeviceId
        {
            get { return Get("DeviceId").AsGuid(); }
            set { Set("DeviceId", value.ToString()); }
        }

        /// <summary>
        /// The getter returns the stored string typed as object. The setter stores
        /// value.ToString(), so it needs a non-null value.
        /// </summary>
        public object NotificationToken
        {
            get { return Get("NotificationToken"); }
            set { Set("NotificationToken", value.ToString()); }
        }
        
        /// <summary>
        /// Private, so only the login, OTP, refresh and logout flows change the saved access token.
        /// The multi-factor and resend-OTP mutations read it back as the first-step token.
        /// </summary>
        private string AccessToken
        {
            get { return Get("AccessToken"); }
            set { Set("AccessToken", value); }
        }

        public string UserId
        {
            get { return Get("UserId"); }
            set { Set("UserId", value); }
        }

        /// <summary>
        /// Written with bool.ToString, giving "True" or "False", and read back with AsBool.
        /// </summary>
        public bool LoggedIn
        {
            get { return Get("LoggedIn").AsBool(); }
            set { Set("LoggedIn", value.ToString()); }
        }

        /// <summary>
        /// Private setter: only login, OTP, refresh and logout change the stored refresh token.
        /// </summary>
        public string RefreshToken
        {
            get { return Get("RefreshToken"); }
            private set { Set("RefreshToken", value); }
        }

        /// <summary>
        /// Stored as JSON and set by GetConnectUserData; it holds a matter only when exactly one
        /// was returned.
        /// </summary>
        public MatterSummary ConnectMatter
        {
            get { return Get("ConnectMatter").FromJson<MatterSummary>(); }
            set { Set("ConnectMatter", value.ToJson()); }
        }

        private DateTime? TokenExpiry
        {
            // Blank or missing text reads as null. Otherwise the text is parsed with
            // DateTime.Parse, so it must be in a format Parse accepts, which is what
            // DateTime.ToString writes in the same culture.
            get {
                var expiry = Get("TokenExpiry");
                if (expiry.IsNullOrWhitespace())
                {
                    return null;
                }
                    
                return DateTime.Parse(expiry);
            }
            set
            {
                // The cache is updated along with storage so the expiry checks see the new value
                // immediately. Setting null stores an empty string, which the getter turns back
                // into null.
                this._tokenExpiry = value;
                Set("TokenExpiry", value.ToString());
             }
        }

        /// <summary>
        /// Stores the URL and points the shared client at it, keeping the saved value and the live
        /// client in step.
        /// </summary>
        public void SetAccessUrl(string url)
        {
            AccessUrl = url;
            GraphClient.Instance.UpdateUrl(url);
        }

        /// <summary>
        /// Fetches tenant and per-phone settings on the scheduler and merges them into the
        /// SettingsProvider.
        /// </summary>
        public void GetSettings()
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Query(new SettingsQuery(),
                    details =>
                    {
                        // When the server holds per-phone settings as JSON, each LocalSettings
                        // property is copied by name. Without that JSON, only the tenant values
                        // and the currency below are applied.
                        if (details.Options.LocalPhoneSettings.SettingsJson != null)
                        {
                            var localSettings =
                                JsonConvert.DeserializeObject<LocalSettings>(details.Options.LocalPhoneSettings.SettingsJson);

                            // Reflection walks every public property of LocalSettings, reading the
                            // phone's value and the provider's current value under the same name.
                            foreach (var property in typeof(LocalSettings).GetProperties())
                            {
                                var phoneValue = localSettings.GetProperty(property.Name);
                                var setting = _settings.GetProperty(property.Name);

                                // List-valued settings go to LocalDb rows only on Windows.
                                // Elsewhere, or for values that are not lists, the value goes to
                                // UpdateConfigProvider when GetPropertyDef finds a definition for
                                // the name.
                                if (setting is IList && _storeInDb)
                                {
                                    // A null phone value leaves any existing row untouched.
                                    if (phoneValue != null)
                                    {
                                        switch (property.Name)
                                        {
                                            // Upserts the row named ConnectButtons. An existing
                                            // row is reused so its identity is kept; otherwise a
                                            // new one is built. The provider's Stream is then
                                            // pushed so subscribers reload, and the cast requires
                                            // the value to be a string.
                                            case nameof(LocalSettings.ConnectMenuButtons):
                                                var connectMenuButtons =
                                                    LocalDb
                                                        .SelectAll<Setting>()
                                                        .FirstOrDefault(s => s.SettingName == SettingNames.ConnectButtons);

                                                if (connectMenuButtons == null)
                                                {
                                                    connectMenuButtons = new Setting
                                                    {
                                                        SettingName = SettingNames.ConnectButtons,
                                                        Value = (string) phoneValue
                                                    };
                                                }
                                                else
                                                {
                                                    connectMenuButtons.Value = (string) phoneValue;
                                                }

                                                LocalDb.AddOrUpdate(connectMenuButtons);
                                                _settings.Stream.OnNext(_settings);
                                                break;
                                            // Same upsert and stream push, for the MobileButtons
                                            // row.
                                            case nameof(LocalSettings.MenuButtons):
                                                var mobileMenuButtons =
                                                    LocalDb
                                                        .SelectAll<Setting>()
                                                        .FirstOrDefault(s => s.SettingName == SettingNames.MobileButtons);

                                                if (mobileMenuButtons == null)
                                                {
                                                    mobileMenuButtons = new Setting
                                                    {
                                                        SettingName = SettingNames.MobileButtons,
                                                        Value = (string) phoneValue
                                                    };
                                                }
                                                else
                                                {
                                                    mobileMenuButtons.Value = (string) phoneValue;
                                                }

                                                LocalDb.AddOrUpdate(mobileMenuButtons);
                                                _settings.Stream.OnNext(_settings);
                                                break;
                                            // Same upsert and stream push, for the TimeButtons
                                            // row.
                                            case nameof(LocalSettings.ActivityButtons):
                                                var timeMenuButtons =
                                                    LocalDb
                                                        .SelectAll<Setting>()
                                                        .FirstOrDefault(s => s.SettingName == SettingNames.TimeButtons);

                                                if (timeMenuButtons == null)
                                                {
                                                    timeMenuButtons = new Setting
                                                    {
                                                        SettingName = SettingNames.TimeButtons,
                                                        Value = (string) phoneValue
                                                    };
                                                }
                                                else
                                                {
                                                    timeMenuButtons.Value = (string) phoneValue;
                                                }

                                                LocalDb.AddOrUpdate(timeMenuButtons);
                                                _settings.Stream.OnNext(_settings);
                                                break;
                                            // Writes a fresh Setting that carries the existing
                                            // row's Id, or 0 when no row exists. Unlike the button
                                            // cases, it does not push the settings stream.
                                            case nameof(LocalSettings.RecentNarratives):
                                                var narratives = LocalDb
                                                    .SelectAll<Setting>()
                                                    .FirstOrDefault(s => s.SettingName == SettingNames.Narratives);

                                                LocalDb.AddOrUpdate(new Setting
                                                {
                                                    SettingName = SettingNames.Narratives,
                                                    Value = (string) phoneValue,
                                                    Id = narratives?.Id ?? 0
                                                });
                                                break;

                                        }


                                    }
                                }
                                else if (this.GetPropertyDef(property.Name) != null)
                                {
                                    // The cast requires the phone value to be a string or null.
                                    _settings.UpdateConfigProvider(property.Name, (string) phoneValue);
                                }
                            }

                            // Applied after the per-property loop, so values written to LocalDb
                            // and the config provider are in place before the provider receives
                            // the whole object.
                            _settings.UpdateSettings(localSettings);
                            _settings.LocalSettings = localSettings;
                        }

                        // Runs whether or not phone JSON was present.
                        _settings.SetTenantValues(details.Options.PhoneSettings);
                        _settings.SetCurrency(details.Options.CurrencySymbol);

                    }, _onErrorAction).Wait();
            });
        }
        #endregion

        #region Telemetry

        /// <summary>
        /// Builds a DeviceInfo telemetry event. userRequest only changes the Event Cause entry from
        /// "Registration" to "User Request".
        /// </summary>
        public TelemetryData GenerateTelemetry(bool userRequest = false)
        {
            var data = new TelemetryData
            {
                EventName = "DeviceInfo",
                Message = "System Information for app user"
            };

            // Keys must stay distinct, because Dictionary.Add throws on a duplicate key.
            var properties = new Dictionary<string, string>();
            properties.Add("Event Cause", userRequest ? "User Request" : "Registration");
            properties.Add("Device Name", DeviceInfo.Name);
            properties.Add("Device Manufacturer", DeviceInfo.Manufacturer);
            properties.Add("Device Model", DeviceInfo.Model);
            properties.Add("Device Version", DeviceInfo.VersionString);
            properties.Add("Device Type", DeviceInfo.DeviceType.ToString());
            properties.Add("Device Platform", DeviceInfo.Platform.ToString());
            properties.Add("App Name", AppInfo.Name);
            properties.Add("App Package", AppInfo.PackageName);
            properties.Add("App Build", AppInfo.BuildString);
            properties.Add("App Version", AppInfo.VersionString);
            properties.Add("TenantId", TenantId);
            properties.Add("Username", UserName);

            // Connectivity values are best effort. If reading them throws, the exception is
            // discarded and the event is sent without the remaining connectivity keys, keeping any
            // that were added before the failure.
            try
            {
                properties.Add("Connectivity", Xamarin.Essentials.Connectivity.NetworkAccess.ToString());

                var profiles = Xamarin.Essentials.Connectivity.ConnectionProfiles.ToList();

                // Each flag is stored as "True" or "False", depending on whether that profile is
                // present.
                properties.Add("Wifi", profiles.Contains(Xamarin.Essentials.ConnectionProfile.WiFi) ? true.ToString() : false.ToString());
                properties.Add("Cellular", profiles.Contains(Xamarin.Essentials.ConnectionProfile.Cellular) ? true.ToString() : false.ToString());
                properties.Add("Ethernet", profiles.Contains(Xamarin.Essentials.ConnectionProfile.Ethernet) ? true.ToString() : false.ToString());
            }
            catch
            {
            }

            data.Properties = properties;
            data.SeverityLevel = SeverityLevel.Information;

            return data;
        }

        /// <summary>
        /// Telemetry is generated inside the scheduled action, so device and connectivity values
        /// reflect the moment the action runs, not the moment of the call.
        /// </summary>
        public void SaveTelemetry(bool userRequest = false)
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.PostPhoneData(GenerateTelemetry(userRequest)).Wait();
            });
        }

        #endregion

        /// <summary>
        /// Queued on the scheduler; the query result is published to UserSubscription.
        /// </summary>
        public void GetNoteSubjects()
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Query(new NoteSubjectQuery(),
                    result => { UserSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Takes the username and tenant as arguments instead of reading the stored session.
        /// </summary>
        public void RequestNewPassword(string username, string tenant)
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Mutate(new RequestNewPasswordMutation(username, tenant),
                     result => { UserSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Runs on the caller's thread and blocks until the mutation completes, unlike most methods
        /// here.
        /// </summary>
        public void Login(UserAttemptingLogin @event)
        {
            GraphClient.Instance.Mutate(new LoginMutation(@event.Username, @event.Password, @event.Tenant)
            {
                ShouldSave = @event.ShouldSave
            }, details =>
            {
                // An empty AuthenticationMethod means no second factor is needed. The token goes
                // straight into the client and is saved only when ShouldSave is set.
                if (String.IsNullOrWhiteSpace(details.Login.AuthenticationMethod))
                {
                    GraphClient.Instance.UpdateToken(details.Login.AccessToken);

                    if (@event.ShouldSave)
                    {
                        this.AccessToken = details.Login.AccessToken;
                    }

                }
                else
                {
                    // A second factor is pending, so the first-step token is always saved, because
                    // the multi-factor and resend-OTP mutations read AccessToken back from
                    // settings. The client's token is not updated in this branch.
                    this.AccessToken = details.Login.AccessToken;
                }

                // These are saved in both branches. ExpiresIn is in seconds, so a value of 3600 at
                // 09:00 stores an expiry of 10:00.
                RefreshToken = details.Login.RefreshToken;
                UserName = @event.Username;
                TenantId = @event.Tenant;
                TokenExpiry = DateTime.Now + TimeSpan.FromSeconds(details.Login.ExpiresIn);
                // Records the URL the client is using after login, so the constructor can restore
                // it on the next start.
                AccessUrl = GraphClient.Instance.GetAccessUrl();

                GraphClient.Instance.SetUser(UserName, TenantId, DeviceId);

                UserSubscription.OnNext(details);

            }, _onErrorAction).Wait();
        }

        /// <summary>
        /// Completes a two-step login using the stored first-step AccessToken and TenantId.
        /// </summary>
        public void Login(UserAttemptingMultifactorAuthentication @event)
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Mutate(
                    new MultiFactorLoginMutation(@event.Otp, TenantId, AccessToken),
                    details =>
                    {
                        // Session state changes only when the response carries no error, but the
                        // result is published either way.
                        if (String.IsNullOrWhiteSpace(details.Otp.Error))
                        {
                            GraphClient.Instance.UpdateToken(details.Otp.AccessToken);
                            RefreshToken = details.Otp.RefreshToken;
                            TokenExpiry = DateTime.Now + TimeSpan.FromSeconds(details.Otp.ExpiresIn);
                            AccessUrl = GraphClient.Instance.GetAccessUrl();
                            GraphClient.Instance.SetUser(UserName, TenantId, DeviceId);

                            if (@event.ShouldSave)
                            {
                                this.AccessToken = details.Otp.AccessToken;
                            }
                        }

                        UserSubscription.OnNext(details);
                    }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Requests a new code and replaces the session with the tokens from the response. The new
        /// access token is persisted only when shouldSave is true.
        /// </summary>
        public void ResendOtp(bool shouldSave)
        {
            Scheduler.Schedule(_scheduler, (() =>
            {
                GraphClient.Instance.Mutate(new ResendOtpMutation(TenantId, AccessToken), details =>
                {
                    GraphClient.Instance.UpdateToken(details.ResendOtp.AccessToken);

                    if (shouldSave)
                    {
                        this.AccessToken = details.ResendOtp.AccessToken;
                    }

                    RefreshToken = details.ResendOtp.RefreshToken;
                    TokenExpiry = DateTime.Now + TimeSpan.FromSeconds(details.ResendOtp.ExpiresIn);
                    AccessUrl = GraphClient.Instance.GetAccessUrl();

                    GraphClient.Instance.SetUser(UserName, TenantId, DeviceId);

                    UserSubscription.OnNext(details);
                }, _onErrorAction).Wait();
            }));
        }

        /// <summary>
        /// From the caller's view this returns at once; the post is queued on the scheduler.
        /// </summary>
        public void RecordEvents(AppEvents events)
        {
            Scheduler.Schedule(_scheduler, () => { GraphClient.Instance.PostAnalytics(events).Wait(); });
        }

        /// <summary>
        /// Both queries run one after the other in the same scheduled action. Wait makes the fees
        /// query finish before the user query starts.
        /// </summary>
        public void GetAdmin()
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Query(new FeesQuery(),
                    details =>
                    {
                        ShowFees = details.Options.MatterOptions.CanShowFinancials;
                        UserSubscription.OnNext(details);
                    }, _onErrorAction).Wait();

                GraphClient.Instance.Query(new AppUserQuery(),
                    details =>
                    {
                        IsAdmin = details.AppUser.IsAdministrator;
                        FriendlyName = details.AppUser.Name;
                        // Subscribers are notified before IsInternal and UserId are written, so
                        // reading those properties inside OnNext gives their previous values.
                        UserSubscription.OnNext(details);
                        IsInternal = details.AppUser.IsInternal;
                        UserId = details.AppUser.UserId;
                    }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Runs on the caller's thread and blocks until the query completes.
        /// </summary>
        public void GetConnectUserData()
        {
            GraphClient.Instance.Query(new ConnectAppUserQuery(),
                details =>
                {
                    IsAdmin = details.AppUser.IsAdministrator;
                    FriendlyName = details.AppUser.Name;
                    IsInternal = details.AppUser.IsInternal;
                    UserId = details.AppUser.UserId;
                    // A matter becomes ConnectMatter only when RecordCount is exactly 1; a count
                    // of 0 or 3 stores null.
                    ConnectMatter = details.MatterSummaryList.RecordCount == 1
                        ? details.MatterSummaryList.Matters.FirstOrDefault()
                        : null;

                    UserSubscription.OnNext(details);
                }, _onErrorAction).Wait();
            
        }

        /// <summary>
        /// Clears the tokens, expiry, name, admin flag and logged-in flag, then resets tenant
        /// values to a new Settings. UserName, TenantId, DeviceId and AccessUrl stay stored.
        /// </summary>
        public void Logout()
        {
            AccessToken = null;
            RefreshToken = null;
            TokenExpiry = null;
            FriendlyName = null;
            IsAdmin = false;
            LoggedIn = false;
            _settings.SetTenantValues(new Settings());
        }

        /// <summary>
        /// Queued on the scheduler; the mutation result is published to UserSubscription.
        /// </summary>
        public void ChangePassword(ChangePasswordAttempt @event)
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Mutate(new ChangePasswordMutation(@event.OldPassword, @event.NewPassword),
                    result => { UserSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// The array is sent as a JSON string. The three button updates differ only in the mutation
        /// type they send.
        /// </summary>
        public void UpdateMenuButtonsForTime(ActivityInfo[] activities)
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Mutate(new UpdateActivityButtonMutation(activities.ToJson()),
                    result => { UserSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        public void UpdateMenuButtonsForMobile(MenuButton[] menuButtons)
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Mutate(new UpdateMenuButtonMutation(menuButtons.ToJson()),
                    result => { UserSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        public void UpdateMenuButtonsForConnect(ConnectMenuButton[] menuButtons)
        {
            Scheduler.Schedule(_scheduler, () =>
            {
                GraphClient.Instance.Mutate(new UpdateConnectMenuButtonMutation(menuButtons.ToJson()),
                    result => { UserSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Refreshes on the calling thread, and returns at once when there is no session or no
        /// refresh token.
        /// </summary>
        public void RefreshAccessTokenOnUi()
        {
            if (!LoggedIn || RefreshToken.IsNullOrWhitespace())
            {
                return;
            }

            bool isComplete = false;

            GraphClient.Instance.Mutate(new RefreshMutation(RefreshToken, TenantId),
                details =>
                {
                    // The client's token is updated only when the response carries a RefreshToken
                    // object.
                    if (details.RefreshToken != null)
                    {
                        GraphClient.Instance.UpdateToken(details.RefreshToken.AccessToken);
                    }

                    this.AccessToken = details.RefreshToken.AccessToken;
                    this.RefreshToken = details.RefreshToken.RefreshToken;
                    this.TokenExpiry = DateTime.Now + TimeSpan.FromSeconds(details.RefreshToken.ExpiresIn);

                    UserSubscription.OnNext(details);
                    isComplete = true;
                }, value =>
                {
                    // On failure, both stored tokens are cleared before the error action runs.
                    this.RefreshToken = null;
                    this.AccessToken = null;
                    isComplete = true;
                    _onErrorAction.Invoke(value);
                }).Wait();

            // Spins until one of the two callbacks sets isComplete, so the method returns only
            // after the outcome has been stored.
            do
            {
            } while (!isComplete);

        }

        /// <summary>
        /// The scheduled variant used by RefreshTokenIfExpired. RefreshToken and TenantId are read
        /// when the queued action runs.
        /// </summary>
        public void RefreshAccessToken()
        {
             if (!LoggedIn || RefreshToken.IsNullOrWhitespace())
             {
                 return;
             }

            var isComplete = false;
            // Held while the refresh is queued and until it completes, so a second caller waits
            // for the first refresh to finish and then sends the refresh token the first one
            // stored.
            lock (this.RefreshLock)
            {
                Scheduler.Schedule(_scheduler, () =>
                {
                    GraphClient.Instance.Mutate(new RefreshMutation(RefreshToken, TenantId),
                        details =>
                        {
                            if (details.RefreshToken != null)
                            {
                                GraphClient.Instance.UpdateToken(details.RefreshToken.AccessToken);
                            }

                            this.AccessToken = details.RefreshToken.AccessToken;
                            this.RefreshToken = details.RefreshToken.RefreshToken;
                            this.TokenExpiry = DateTime.Now + TimeSpan.FromSeconds(details.RefreshToken.ExpiresIn);

                            UserSubscription.OnNext(details);
                            isComplete = true;
                        }, value =>
                        {
                            this.RefreshToken = null;
                            this.AccessToken = null;
                            isComplete = true;
                            _onErrorAction.Invoke(value);
                        }).Wait();
                });

                // Spins until a callback sets isComplete. This relies on the scheduler running the
                // action on another thread, since this thread stays in the loop.
                do
                {
                } while (!isComplete);


            }
        }

        /// <summary>
        /// Registers the push token with the server. The success callback does nothing, and the
        /// token is not written to NotificationToken here.
        /// </summary>
        public void RegisterForNotifications(string notificationToken)
        {
            Scheduler.Schedule(_scheduler, (() =>
            {
                GraphClient.Instance.Mutate(new RegisterForPushNotificationsQuery(notificationToken),
                    () => { }, _onErrorAction).Wait();
            }));
        }

        /// <summary>
        /// Every setting property reads through here, passing null as the default.
        /// </summary>
        private string Get(string settingName)
        {
            return _settings.Get(settingName, null);
        }

        /// <summary>
        /// Every setting property writes through here to the SettingsProvider.
        /// </summary>
        private void Set(string settingName, string value)
        {
            _settings.Set(settingName, value);
        }
    }
}
