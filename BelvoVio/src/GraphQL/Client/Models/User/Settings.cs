/*
 * User-level preferences, all string-valued, repeating many keys of LocalSettings;
 * SettingsResponse exposes an instance as PhoneSettings. Three members carry IgnoreInGraphQL: Id,
 * which is fixed, and ShowWarningOnDefaultTime and DefaultHomePage, which stay settable in code.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

// ReSharper disable InconsistentNaming

namespace BelvoVio.GraphQL.Client.Models.User
{
    public class Settings : GraphObject
    {
        #region Application Level
        
        /// <summary>
        /// Always 1 and has no setter, so every instance reports the same Id.
        /// </summary>
        [IgnoreInGraphQL] public int Id => 1;

        #endregion

        #region User Level

        /// <summary>
        /// Carries IgnoreInGraphQL like Id, unlike the settings below, yet can still be assigned.
        /// </summary>
        [IgnoreInGraphQL] public string ShowWarningOnDefaultTime { get; set; }

        [IgnoreInGraphQL] public string DefaultHomePage { get; set; }

        public string UseSmartSetting { get; set; }

        public string SuggestCustomButtons { get; set; }

        /// <summary>
        /// Numeric preferences such as UnitsPerHour and ExpectedHoursPerDay are strings here too,
        /// so callers must parse them.
        /// </summary>
        public string UnitsPerHour { get; set; }

        public string WarnIfNotToday { get; set; }

        public string TimeCaptureMode { get; set; }
        /// <summary>
        /// The user's TimeCaptureMode and the TenantTimeCaptureMode are kept as two independent
        /// strings; nothing in this class combines them.
        /// </summary>
        public string TenantTimeCaptureMode { get; set; }

        public string UseStartEndTime { get; set; }

        public string ShowStartEndTime { get; set; }

        public string ShowPhoneCallButton { get; set; }

        public string ShowTimerButton { get; set; }

        public string CopyActivityAsNote { get; set; }

        public string ExpectedHoursPerDay { get; set; }

        public string StandardHoursPerDay { get; set; }

        public string ShowWarningOnExceedingHours { get; set; }

        public string ShouldShowFavouriteActivitiesFirst { get; set; }

        public string PhoneCallDefaultActivity { get; set; }
        public string EmailDefaultActivity { get; set; }
        public string DefaultActivity { get; set; }

        public string ActivityButtons { get; set; }
        public string DefaultDurationUnits { get; set; }
        public string DefaultDurationMinutes { get; set; }
        public string TimeSelectionMinuteInterval { get; set; }

        public string TimeslipContactInfo { get; set; }
        public string SourceSystem { get; set; }
        public string MenuButtons { get; set; }
        public string ConnectMenuButtons { get; set; }
        
        public string SubmissionType { get; set; }
        public string CurrencySymbol { get; set; }
        
        public string WelcomeText { get; set; }
        public string StaffContactFilter { get; set; }
        #endregion
    }
}
