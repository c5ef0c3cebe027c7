/*
 * Holds the client's in-memory state as one object graph: the signed-in user, firm, parties,
 * per-matter caches, time-recording settings and connection settings. The App constructor creates
 * every part, so none of its properties starts null. RvApp's login and logout handlers later
 * replace CurrentUser, Matters and Timesheet and edit Settings in place. Matters, Documents and
 * Messages each wrap a dictionary keyed by file number that uses the default string comparer,
 * which is ordinal and case-sensitive, so "a1" and "A1" are separate entries.
 */
using System.Collections.Generic;
using MelnoMex.BelvoVio.Client.App.Firm.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;
using MelnoMex.BelvoVio.Client.App.Model;

namespace MelnoMex.BelvoVio.Client.App
{
    public class App
    {
        public UserInfo CurrentUser { get; set; }
        public Matters Matters { get; set; }
        public RvParty Parties { get; set; }
        public Messages Messages { get; set; }
        public Documents Documents { get; set; }

        public TimeRecording Timesheet { get; set; }

        public ClientSettings Settings { get; set; }

        public RvFirm Firm { get; set; }

        /// <summary>
        /// Creates each part up front so code reading App.Settings.Token or
        /// App.Matters.ByFileNumber right after construction does not meet null.
        /// </summary>
        public App()
        {
            Firm = new RvFirm();

            Parties = new RvParty();
            
            CurrentUser = new UserInfo();

            Matters = new Matters();
            Timesheet = new TimeRecording();
            Settings = new ClientSettings();
            
            Messages = new Messages();
            Documents = new Documents();
        }
    }

    public class UserInfo
    {
        public RvFirmBrand Brand { get; private set; }
        
        public string UserName { get; set; }
        /// <summary>
        /// A fresh UserInfo leaves Roles null, while RvApp's login handler sets it to an empty
        /// array.
        /// </summary>
        public string[] Roles { get; set; }
        public string FriendlyName { get; set; }
        /// <summary>
        /// On login RvApp writes the same token here and into ClientSettings.Token; on logout only
        /// the settings copy is nulled, and the whole UserInfo is replaced.
        /// </summary>
        public string Token { get; set; }
    }

    public class TimeRecordingSettings
    {
        public enum GridDisplayMode
        {
            Calendar,
            Stacked
        };

        public enum SubmissionType { Manual, Prompt, Automatic }

        public enum TimeMode { Duration, Units }

        public bool TimeCaptureEnabled { get; set; }
        /// <summary>
        /// Nullable, so null can be told apart from a charge level of zero.
        /// </summary>
        public int? ChargeLevel { get; set; }
        public int UnitsPerHour { get; set; }
        public SubmissionType BackOfficeSubmission { get; set; }
        public bool WarnIfNotToday { get; set; }
        public bool SummaryIncludesClientName { get; set; }
        public bool SummaryIncludesFileNumber { get; set; }
        public bool SummaryIncludesMatterTitle { get; set; }
        public bool SummaryIncludesActivity { get; set; }

        public bool SummaryIncludesBillingNotes { get; set; }

        public TimeMode TimeCaptureMode { get; set; }
        public bool UseStartEndTime { get; set; }
        public bool ShowStartEndTime { get; set; }

        /// <summary>
        /// Number of time units for default time slips
        /// </summary>
        public int DefaultDurationUnits { get; set; }

        /// <summary>
        /// Number of minutes for default
        /// </summary>
        public int DefaultDurationMinutes { get; set; }

        public GridDisplayMode TimeGridDisplayMode { get; set; }

        public bool PhoneTimeCapture { get; set; }
        /// <summary>
        /// Null when no activity id has been given; the same holds for ActivityIdForEmail.
        /// </summary>
        public int? ActivityIdForPhoneCalls { get; set; }

        public bool EmailTimeCapture { get; set; }
        public int? ActivityIdForEmail { get; set; }

        public bool CreateTimeslipEmail { get; set; }
        public string EmailTo { get; set; }

        public bool CreateTimeslipInCalendar { get; set; }

        public int TimeSelectionMinuteInterval { get; set; }

        public string TimeslipContactInfo { get; set; }

    }

    public class ClientSettings
    {
        public string Tenant { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// RvApp sets this to null after a failed login and on logout.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Set from the login event's RememberMe value and reset to false on logout.
        /// </summary>
        public bool SaveCredentials { get; set; }
        public string ServiceURL { get; set; }
        public int DefaultPageSize { get; set; }
        /// <summary>
        /// Set on login and nulled on logout.
        /// </summary>
        public string Token { get; set; }
    }

    public class TimeRecording
    {
        public TimeRecordingSettings Settings { get; set; }
        /// <summary>
        /// Creates its settings object at once, so Timesheet.Settings is never null right after
        /// construction.
        /// </summary>
        public TimeRecording()
        {
            Settings = new TimeRecordingSettings();
        }
    }

    public class Matters
    {
        /// <summary>
        /// The setter allows the whole dictionary to be swapped; RvApp replaces the entire Matters
        /// object instead.
        /// </summary>
        public IDictionary<string, RjMatter> ByFileNumber { get; set; }

        public Matters()
        {
            ByFileNumber = new Dictionary<string, RjMatter>();
        }
    }

    public class Documents
    {
        public IDictionary<string, RvDocuments> ByFileNumber { get; set; }

        public Documents()
        {
            ByFileNumber = new Dictionary<string, RvDocuments>();
        }
    }

    public class Messages
    {
        public IDictionary<string, RvMessages> ByFileNumber { get; set; }

        public Messages()
        {
            ByFileNumber = new Dictionary<string, RvMessages>();
        }
    }
}
