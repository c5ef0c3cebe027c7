/*
 * A plain settings bag, not a GraphObject, in which every property is a string, numeric and yes/no
 * values included, so any parsing is left to callers. UpdateSettingsMutation serializes an
 * instance with Json.NET, leaving out null properties, and sends the text as SettingsJson. No JSON
 * attributes are applied, so each property name becomes its JSON key and renaming a property
 * changes what is sent.
 */
using Newtonsoft.Json;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    /// <summary>
    /// Shares many keys with Settings but also has some that Settings does not, such as
    /// HideWelcomePage, DefaultMatter, RecentNarratives and TimerLists.
    /// </summary>
    public class LocalSettings
    {
        // General Settings
        public string DefaultHomePage { get; set; }
        public string WelcomeText { get; set; }
        public string StaffContactFilter { get; set; }

        // Timesheet Settings

        public string HideWelcomePage { get; set; }

        public string ShowWarningOnDefaultTime { get; set; }
        public string UseSmartSetting { get; set; }
        public string SuggestCustomButtons { get; set; }

        public string UseSkypeForBusiness { get; set; }

        /// <summary>
        /// Held as text, e.g. "10"; nothing here rejects a value that is not a number.
        /// </summary>
        public string UnitsPerHour { get; set; }
        public string WarnIfNotToday { get; set; }

        public string TimeCaptureMode { get; set; }
        public string TenantTimeCaptureMode { get; set; }

        public string UseStartEndTime { get; set; }
        public string ShowStartEndTime { get; set; }
        
        public string ShowPhoneCallButton { get; set; }
        public string ShowTimerButton { get; set; }
        public string ShowMatterSelection { get; set; }

        public string CopyActivityAsNote { get; set; }
        public string ShowNoteOnTimeslip { get; set; }

        public string ExpectedHoursPerDay { get; set; }
        public string StandardHoursPerDay { get; set; }

        public string ShowWarningOnExceedingHours { get; set; }
        public string ShouldShowFavouriteActivitiesFirst { get; set; }
        public string ShouldShowFavouriteMattersFirst { get; set; }
        
        public string PhoneCallDefaultActivity { get; set; }
        public string DefaultMatter { get; set; }
        public string RecentNarratives { get; set; }
        public string DefaultActivity { get; set; }
        public string ActivityButtons { get; set; }

        public string DefaultDurationUnits { get; set; }
        public string DefaultDurationMinutes { get; set; }
        public string TimeSelectionMinuteInterval { get; set; }

        public string TimeslipContactInfo { get; set; }
        public string CurrencySymbol { get; set; }
        public string EmailDefaultActivity { get; set; }

        public string SubmissionType { get; set; }
        public string SourceSystem { get; set; }

        public string MenuButtons { get; set; }
        public string ConnectMenuButtons { get; set; }
        public string TimerLists { get; set; }
    }
}
