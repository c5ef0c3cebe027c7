/*
 * Holds the app's settings and resolves each one through three tiers. The first tier is a value in
 * the configuration provider. The second is the tenant Settings snapshot kept in memory and
 * persisted either in a local database row (on Windows) or under a configuration key. The last is
 * a default written into the code. Typed properties wrap Get and Set, turning the stored strings
 * into bools, numbers, enums and JSON objects. Set also copies a value into LocalSettings when it
 * has a matching property and raises a dirty flag; a ten-second timer then sends LocalSettings to
 * the server through a GraphQL mutation. Most changes are announced on a BehaviorSubject that
 * carries the provider itself.
 */
using Newtonsoft.Json;
using MelnoMex.Interfaces.Client.Extensions;
using BelvoVio.Common;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xamarin.Forms;

namespace BelvoVio.GraphQL.Settings
{
    public class SettingsProvider
    {
        /// <summary>
        /// The first tier read by Get. Every access to it in this class happens inside a lock on
        /// _singleThread.
        /// </summary>
        private readonly ConfigurationProvider _configProvider;
        /// <summary>
        /// Serialises access to the configuration provider and the stored tenant settings, so a Get
        /// never interleaves with a Set or a persist.
        /// </summary>
        private readonly object _singleThread = new object();
        /// <summary>
        /// The tenant snapshot and Get's second tier. It is read by name through GetProperty, so a
        /// key resolves here only if Settings has a property with that name.
        /// </summary>
        private Client.Models.User.Settings _settingResult;
        /// <summary>
        /// The object that UpdateLocalSettings sends to the server. UpdateSettings and
        /// ClearSettings replace it wholesale, so code holding an earlier reference won't see later
        /// changes.
        /// </summary>
        public LocalSettings LocalSettings;
        public SecurityOptions SecurityOptions;
        /// <summary>
        /// Seeded with this provider, so a new subscriber receives the provider at once and again
        /// on every OnNext.
        /// </summary>
        public BehaviorSubject<SettingsProvider> Stream;
        /// <summary>
        /// True only on Windows. It selects the local database over configuration keys for the
        /// tenant snapshot and the button and narrative lists.
        /// </summary>
        private readonly bool _storeInDb;
        /// <summary>
        /// Runs the server mutation queued by UpdateLocalSettings.
        /// </summary>
        private readonly IScheduler _scheduler;
        /// <summary>
        /// Dirty flag, set by Set and by the Windows branch of the list setters, and checked and
        /// cleared by the constructor's timer.
        /// </summary>
        public bool SettingsHaveChanged;

        public SettingsProvider(IScheduler scheduler, ConfigurationProvider configProvider)
        {
            _scheduler = scheduler;
            _configProvider = configProvider;
            NoteSubjects = new List<NoteSubject>();
            // Device.OS is read once, so the storage choice is fixed for the lifetime of the
            // provider.
            _storeInDb = (Device.OS == TargetPlatform.Windows);
            // _storeInDb is assigned first, so the stored tenant settings are read from the
            // database row on Windows and from the "DbSettings" configuration key elsewhere. If
            // nothing is stored, an empty Settings object keeps Get's second step from failing.
            _settingResult = StoredSettings ?? new Client.Models.User.Settings();
            // Created before anything else can call Set, which raises OnNext on it.
            Stream = new BehaviorSubject<SettingsProvider>(this);

            // Reads through Get, so it needs _configProvider and _settingResult assigned above. It
            // takes the config value first, then the tenant value, then "$".
            AppConst.CurrencySymbol = CurrencySymbol;

            // Set writes into LocalSettings, so Set must not run before this assignment.
            LocalSettings = new LocalSettings();

            // The first tick comes after ten seconds and then every ten seconds. The flag is
            // cleared once the mutation has been queued, not when the server answers.
            Observable.Timer(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10)).Subscribe(_ =>
            {
                if (SettingsHaveChanged)
                {
                    UpdateLocalSettings();
                    SettingsHaveChanged = false;
                }
            });
        }

        /// <summary>
        /// Replaces the snapshot used by Get's second tier and persists it through StoredSettings,
        /// so the next constructor reloads it. Subscribers are then notified.
        /// </summary>
        public void SetTenantValues(Client.Models.User.Settings settings)
        {
            _settingResult = settings;
            StoredSettings = settings;
            Stream.OnNext(this);
        }

        /// <summary>
        /// The mutation is built inside the scheduled action, so it carries whatever LocalSettings
        /// holds when the action runs, not when this method is called. Both callbacks are empty,
        /// and Wait blocks the scheduler's thread until the mutation finishes.
        /// </summary>
        public void UpdateLocalSettings()
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Mutate(new UpdateSettingsMutation(LocalSettings), _ => { }, _ => { }).Wait();
            });
        }

        /// <summary>
        /// Writes the symbol into the snapshot, saves the whole snapshot and updates the app-wide
        /// AppConst value. Stream is not raised here.
        /// </summary>
        public void SetCurrency(CurrencySymbol symbol)
        {
            _settingResult.CurrencySymbol = symbol.Symbol;
            StoredSettings = _settingResult;
            AppConst.CurrencySymbol = symbol.Symbol;
        }

        /// <summary>
        /// Under the lock, this resets LocalSettings, queues its upload, then clears the
        /// configuration provider and the local database settings. _settingResult stays in memory,
        /// so Get still falls back to tenant values until SetTenantValues replaces the snapshot.
        /// </summary>
        public void ClearSettings()
        {
            lock (_singleThread)
            {
                LocalSettings = new LocalSettings();
                UpdateLocalSettings();
                _configProvider.ClearSettings();
                LocalDb.ClearSettings();
            }
        }

        public void UpdateSettings(LocalSettings settingsToUpdate)
        {
            // Keeps the LocalSettings properties whose name is also found by GetPropertyDef on
            // this provider. Other properties of settingsToUpdate are not written to config, but
            // they still take effect through the final assignment.
            var modifiedProperties = typeof(LocalSettings).GetProperties().Where(b=> this.GetPropertyDef(b.Name) != null);
            foreach (var propertyInfo in modifiedProperties)
            {
                var val = settingsToUpdate.GetProperty(propertyInfo.Name);
                // Each property takes the lock separately, so a concurrent Get can see a mix of
                // old and new values until the loop ends.
                lock (_singleThread)
                {
                    // The cast requires each value to be a string or null.
                    _configProvider.Set(propertyInfo.Name, (string)val);
                }
            }
            // Set is bypassed, so neither SettingsHaveChanged nor Stream is touched.
            LocalSettings = settingsToUpdate;
        }

        /// <summary>
        /// A raw write to the config tier: no LocalSettings mirror, no dirty flag and no Stream
        /// notification.
        /// </summary>
        public void UpdateConfigProvider(string name, string property)
        {
            lock (_singleThread)
            {
                _configProvider.Set(name, property);
            }
        }

        /// <summary>
        /// A raw read of the config tier only. Unlike Get, it has no tenant or default fallback.
        /// </summary>
        public string LookupConfigProvider(string name)
        {
            lock (_singleThread)
            {
                return _configProvider.Get(name);
            }
        }

        /// <summary>
        /// The persisted copy of the tenant snapshot. On Windows it is JSON in the LocalDb row
        /// named SettingNames.All; elsewhere it is JSON under the "DbSettings" config key.
        /// </summary>
        private Client.Models.User.Settings StoredSettings
        {
            get
            {
                lock (_singleThread)
                {
                    if (_storeInDb)
                    {
                        // Null when no row exists; the constructor replaces that null with an
                        // empty Settings.
                        var db = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.All);
                        return db?.Value.FromJson<Client.Models.User.Settings>();
                    }
                    return _configProvider.Get("DbSettings").FromJson<Client.Models.User.Settings>();
                }
            }
            set
            {
                lock (_singleThread)
                {
                    if (_storeInDb)
                    {
                        // The whole snapshot is rewritten each time; there is no per-field update.
                        LocalDb.AddOrUpdate(new Setting { SettingName = SettingNames.All, Value = value.ToJson() });
                    }
                    else
                    {
                        _configProvider.Set("DbSettings", value.ToJson());
                    }
                }
            }
        }

        public List<NoteSubject> NoteSubjects { get; set; }

        public MatterNotification MatterNotification
        {
            get
            {
                // Get has no default here, so the result is null when no tier has a value, hence
                // the ?. before FromJson.
                var result = Get("MatterNotification");
                return result?.FromJson<MatterNotification>();
            }
            set
            {
                Set("MatterNotification", value.ToJson());
            }
        }

        public string DefaultHomePage
        {
            get
            {
                // Falls back to "Home" when neither config nor tenant has a value.
                return Get("DefaultHomePage", "Home");
            }
            set
            {
                Set("DefaultHomePage", value);
            }
        }

        public string WelcomeText
        {
            get
            {
                // With a "" default, Get returns "" rather than null when unset.
                return Get("WelcomeText", "");
            }
            set
            {
                Set("WelcomeText", value);
            }
        }

        public string StaffContactFilter
        {
            get
            {
                // No default, so this is null when unset.
                return Get("StaffContactFilter");
            }
            set
            {
                Set("StaffContactFilter", value);
            }
        }

        public bool HideWelcomePage
        {
            get
            {
                // Bools are stored as bool.ToString() text, "True" or "False". The default false
                // also passes through Get as "False" before AsBool parses it.
                return Get("HideWelcomePage", false).AsBool();
            }
            set
            {
                Set("HideWelcomePage", value.ToString());
            }
        }

        public bool ShowWarningOnDefaultTime
        {
            get
            {
                return Get("ShowWarningOnDefaultTime", false).AsBool();
            }
            set
            {
                Set("ShowWarningOnDefaultTime", value.ToString());
            }
        }

        public bool UseSmartSetting
        {
            get
            {
                return Get("UseSmartSetting", true).AsBool();
            }
            set
            {
                Set("UseSmartSetting", value.ToString());
            }
        }

        public bool SuggestCustomButtons
        {
            get
            {
                return Get("SuggestCustomButtons", true).AsBool();
            }
            set
            {
                Set("SuggestCustomButtons", value.ToString());
            }
        }

        public bool UseSkypeForBusiness
        {
            get
            {
                return Get("UseSkypeForBusiness", false).AsBool();
            }
            set
            {
                Set("UseSkypeForBusiness", value.ToString());
            }
        }

        public int UnitsPerHour
        {
            get
            {
                return Get("UnitsPerHour", 10).AsInt();
            }
            set
            {
                Set("UnitsPerHour", value.ToString());
            } // default 6 minutes..
        }

        public bool WarnIfNotToday
        {
            get
            {
                return Get("WarnIfNotToday", true).AsBool();
            }
            set
            {
                Set("WarnIfNotToday", value.ToString());
            }
        }

        public TimeMode TimeCaptureMode
        {
            get
            {
                // The tenant mode wins unless it is Both. Example: if the tenant gives Duration,
                // Duration is returned whatever the user stored. If the tenant is unset, the Both
                // default applies and the user's TimeCaptureMode, or Duration by default, is used.
                if (TenantTimeCaptureMode != TimeMode.Both) return TenantTimeCaptureMode;
                return Get("TimeCaptureMode", TimeMode.Duration).AsTimeMode();
            }
            set
            {
                // Stores the user's choice even while the tenant forces a mode. The choice takes
                // effect only once the tenant mode is Both.
                Set("TimeCaptureMode", value.ToString());
            }
        }

        /// <summary>
        /// Resolved through Get, so a config value under "TenantTimeCaptureMode" overrides the
        /// tenant snapshot.
        /// </summary>
        public TimeMode TenantTimeCaptureMode => Get("TenantTimeCaptureMode", TimeMode.Both).AsTimeMode();

        public bool UseStartEndTime
        {
            get
            {
                return Get("UseStartEndTime", true).AsBool();
            }
            set
            {
                Set("UseStartEndTime", value.ToString());
            }
        }

        public bool ShowStartEndTime
        {
            get
            {
                return Get("ShowStartEndTime", true).AsBool();
            }
            set
            {
                Set("ShowStartEndTime", value.ToString());
            }
        }

        public bool ShowPhoneCallButton
        {
            get
            {
                return Get("ShowPhoneCallButton", true).AsBool();
            }
            set
            {
                Set("ShowPhoneCallButton", value.ToString());
            }
        }
        public bool ShowTimerButton
        {
            get
            {
                // The key is "ShowTimerActivity", not the property name. Set mirrors it into
                // LocalSettings only if LocalSettings has a property with that key's name.
                return Get("ShowTimerActivity", true).AsBool();
            }
            set
            {
                Set("ShowTimerActivity", value.ToString());
            }
        }
        public bool ShowMatterSelection
        {
            get
            {
                return Get("ShowMatterSelection", true).AsBool();
            }
            set
            {
                Set("ShowMatterSelection", value.ToString());
            }
        }
        public bool CopyActivityAsNote
        {
            get
            {
                return Get("CopyActivityAsNote", true).AsBool();
            }
            set
            {
                Set("CopyActivityAsNote", value.ToString());
            }
        }
        public bool ShowNoteOnTimeslip
        {
            get
            {
                return Get("ShowNoteOnTimeslip", false).AsBool();
            }
            set
            {
                Set("ShowNoteOnTimeslip", value.ToString());
            }
        }

        public decimal ExpectedHoursPerDay
        {
            get
            {
                // The int default 8 travels as "8" and comes back as the decimal 8.
                return Get("ExpectedHoursPerDay", 8).AsDecimal();
            }
            set
            {
                Set("ExpectedHoursPerDay", value.ToString());
            }
        }

        public decimal StandardHoursPerDay
        {
            get
            {
                return Get("StandardHoursPerDay", 8).AsDecimal();
            }
            set
            {
                Set("StandardHoursPerDay", value.ToString());
            }
        }

        public bool ShowWarningOnExceedingHours
        {
            get
            {
                return Get("ShowWarningOnExceedingHours", false).AsBool();
            }
            set
            {
                Set("ShowWarningOnExceedingHours", value.ToString());
            }
        }

        public bool ShouldShowFavouriteActivitiesFirst
        {
            get
            {
                return Get("ShouldShowFavouriteActivitiesFirst", false).AsBool();
            }
            set
            {
                Set("ShouldShowFavouriteActivitiesFirst", value.ToString());
            }
        }

        public bool ShouldShowFavouriteMattersFirst
        {
            get
            {
                return Get("ShouldShowFavouriteMattersFirst", false).AsBool();
            }
            set
            {
                Set("ShouldShowFavouriteMattersFirst", value.ToString());
            }
        }

        public TimesheetActivity PhoneCallDefaultActivity
        {
            get
            {
                var result = Get("PhoneCallDefaultActivity");
                return result?.FromJson<TimesheetActivity>();
            }
            set { Set("PhoneCallDefaultActivity", value.ToJson()); }
        }

        public MatterSummary DefaultMatter
        {
            get
            {
                var result = Get("DefaultMatter");
                return result?.FromJson<MatterSummary>();
            }
            set
            {
                Set("DefaultMatter", value.ToJson());
            }
        }

        public RecentNarrative[] RecentNarratives
        {
            get
            {
                // On Windows the database row is tried first. The getter falls through to Get when
                // there is no row or it deserializes to null.
                if (_storeInDb)
                {
                    var db = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.Narratives);
                    var narrativeArr = (RecentNarrative[]) db?.Value.FromJson<RecentNarrative[]>();
                    if (narrativeArr != null)
                    {
                        return narrativeArr;
                    }
                }
                // The default is the JSON of an empty array, so an unset value deserializes from
                // that string instead of from null.
                return Get("RecentNarratives", new RecentNarrative[] { }.ToJson()).FromJson<RecentNarrative[]>();
            }
            set
            {
                if (_storeInDb)
                {
                    var currentSetting = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.Narratives);
                    // On Windows the config tier is not written. The value goes straight into
                    // LocalSettings with null fields omitted and flags the timer. The row reuses
                    // the existing Id, or 0 for a new row, and Stream is not raised.
                    LocalSettings.SetProperty("RecentNarratives", JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                    SettingsHaveChanged = true;
                    LocalDb.AddOrUpdate(new Setting { SettingName = SettingNames.Narratives, Value = value.ToJson(), Id = currentSetting?.Id ?? 0 });
                }
                else
                {
                    Set("RecentNarratives", value.ToJson());
                }
            }
        }

        public ActivityInfo[] ActivityButtons
        {
            get
            {
                if (_storeInDb)
                {
                    var db = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.TimeButtons);
                    var buttons = (ActivityInfo[]) db?.Value.FromJson<ActivityInfo[]>();
                    if (buttons != null)
                    {
                        return buttons;
                    }
                }
                // No default: when no tier has a value, FromJson receives null.
                return Get("ActivityButtons").FromJson<ActivityInfo[]>();
            }
            set
            {
                if (_storeInDb)
                {
                    var currentSetting = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.TimeButtons);
                    // An existing row is updated in place so that its Id is kept; otherwise a new
                    // row is created.
                    if (currentSetting == null)
                    {
                        currentSetting = new Setting {SettingName = SettingNames.TimeButtons, Value = value.ToJson()};
                    }
                    else
                    {
                        currentSetting.Value = value.ToJson();
                    }
                    // The LocalSettings copy omits null fields, while the database row is written
                    // with ToJson.
                    LocalSettings.SetProperty("ActivityButtons", JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                    SettingsHaveChanged = true;
                    LocalDb.AddOrUpdate(currentSetting);
                    Stream.OnNext(this);
                }
                else
                {
                    // Off Windows the value goes through Set, which writes config, mirrors into
                    // LocalSettings when it has an ActivityButtons property, and raises Stream.
                    Set("ActivityButtons", JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                }
            }
        }

        public int DefaultDurationUnits
        {
            get
            {
                // The default is 5 units. At the default of 10 units per hour, that is 5 × 6 = 30
                // minutes, which matches DefaultDurationMinutes' default of 30.
                return Get("DefaultDurationUnits", 5).AsInt();
            }
            set
            {
                Set("DefaultDurationUnits", value.ToString());
            }
        }

        public int DefaultDurationMinutes
        {
            get
            {
                return Get("DefaultDurationMinutes", 30).AsInt();
            }
            set
            {
                Set("DefaultDurationMinutes", value.ToString());
            }
        }

        public int TimeSelectionMinuteInterval
        {
            get
            {
                return Get("TimeSelectionMinuteInterval", 1).AsInt();
            }
            set
            {
                Set("TimeSelectionMinuteInterval", value.ToString());
            }
        }

        public string TimeslipContactInfo
        {
            get
            {
                return Get("TimeslipContactInfo");
            }
            set
            {
                Set("TimeslipContactInfo", value);
            }
        }

        public string CurrencySymbol
        {
            get
            {
                // The key contains a space. The constructor copies this value into
                // AppConst.CurrencySymbol.
                return Get("Currency Symbol", "$");
            }
            set
            {
                Set("Currency Symbol", value);
            }
        }

        public TimesheetActivity EmailDefaultActivity
        {
            get
            {
                var result = Get("EmailDefaultActivity");
                return result?.FromJson<TimesheetActivity>();
            }
            set { Set("EmailDefaultActivity", value.ToJson()); }
        }

        public SubmissionType SubmissionType
        {
            get
            {
                // The default Automatic reaches AsEnum as the string "Automatic".
                return Get("SubmissionType", SubmissionType.Automatic).AsEnum<SubmissionType>();
            }
            set { Set("SubmissionType", value.ToString()); }
        }

        /// <summary>
        /// Read-only. The default string "0" parses to 0.
        /// </summary>
        public int SourceSystem => Get("SourceSystem", "0").AsInt();

        public MenuButton[] MenuButtons
        {
            get
            {
                if (_storeInDb)
                {
                    var db = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.MobileButtons);
                    var buttons = (MenuButton[]) db?.Value.FromJson<MenuButton[]>();
                    if (buttons != null)
                    {
                        return buttons;
                    }
                }
                return Get("MenuButtons").FromJson<MenuButton[]>();
            }
            set
            {
                if (_storeInDb)
                {
                    var currentSetting = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.MobileButtons);
                    if (currentSetting == null)
                    {
                        currentSetting = new Setting {SettingName = SettingNames.MobileButtons, Value = value.ToJson()};
                    }
                    else
                    {
                        currentSetting.Value = value.ToJson();
                    }
                    // Here the database is written before LocalSettings, the reverse of the order
                    // in ActivityButtons; both paths end by setting the dirty flag and raising
                    // Stream.
                    LocalDb.AddOrUpdate(currentSetting);
                    LocalSettings.SetProperty("MenuButtons", JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                    SettingsHaveChanged = true;
                    Stream.OnNext(this);
                }
                else
                {
                    Set("MenuButtons", JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                }
            }
        }

        public ConnectMenuButton[] ConnectMenuButtons
        {
            get
            {
                if (_storeInDb)
                {
                    // Same pattern as MenuButtons, but keyed by SettingNames.ConnectButtons.
                    var db = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.ConnectButtons);
                    var buttons = (ConnectMenuButton[])db?.Value.FromJson<ConnectMenuButton[]>();
                    if (buttons != null)
                    {
                        return buttons;
                    }
                }
                return Get("ConnectMenuButtons").FromJson<ConnectMenuButton[]>();
            }
            set
            {
                if (_storeInDb)
                {
                    var currentSetting = LocalDb.SelectAll<Setting>().FirstOrDefault(s => s.SettingName == SettingNames.ConnectButtons);
                    if (currentSetting == null)
                    {
                        currentSetting = new Setting { SettingName = SettingNames.ConnectButtons, Value = value.ToJson() };
                    }
                    else
                    {
                        currentSetting.Value = value.ToJson();
                    }
                    LocalSettings.SetProperty("ConnectMenuButtons", JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                    SettingsHaveChanged = true;
                    LocalDb.AddOrUpdate(currentSetting);
                    Stream.OnNext(this);
                }
                else
                {
                    Set("ConnectMenuButtons", JsonConvert.SerializeObject(value, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                }
            }
        }

        /// <summary>
        /// Example: Get("HideWelcomePage", false) first reads config. If that is null or
        /// whitespace, it reads the snapshot's HideWelcomePage property. If that is also blank, it
        /// returns "False". A whitespace-only value counts as missing at every tier, and the result
        /// is null when no default is given.
        /// </summary>
        public string Get(string name, object defaultValue = null)
        {
            lock (_singleThread)
            {
                var result = _configProvider.Get(name);
                if (result.IsNullOrWhitespace())
                {
                    // The ?. operators cover both a null snapshot and a property that is missing
                    // or null.
                    result = _settingResult?.GetProperty(name)?.ToString();
                }
                if (result.IsNullOrWhitespace())
                {
                    result = defaultValue?.ToString();
                }
                return result;
            }
        }

        /// <summary>
        /// Writes only the config tier and leaves the snapshot untouched, so the value shadows the
        /// tenant value in every later Get.
        /// </summary>
        public void Set(string name, string value)
        {
            lock (_singleThread)
            {
                _configProvider.Set(name, value);
                // Names that LocalSettings doesn't define are kept in config only and are never
                // sent to the server by the timer.
                if (LocalSettings.GetPropertyDef(name) != null)
                {
                    SettingsHaveChanged = true;
                    LocalSettings.SetProperty(name, value);
                }
            }
            // Raised after the lock is released, so a subscriber may read this provider from any
            // thread.
            Stream.OnNext(this);
        }

    }

    public static class SettingsExtensions
    {
        /// <summary>
        /// Parses a stored string into TimeMode through AsEnum, so how unknown text is handled is
        /// up to AsEnum.
        /// </summary>
        public static TimeMode AsTimeMode(this string serialised) => serialised.AsEnum<TimeMode>();
    }
}
