/*
 * Exposes time-recording configuration as typed properties over the string key–value store
 * inherited from RvSettings, and republishes the settings object on an observable stream whenever
 * a value changes. Most getters read a string by key and convert it with an As* extension or JSON
 * deserialisation. Every setter passes a string form of the value (ToString, ToJson or the raw
 * string) to the overridden Set, which writes to the base store and then pushes this instance to
 * the stream. The stream is a BehaviorSubject seeded with the instance, so a subscriber gets the
 * current settings at once and again after each change. The three nested enums are stored by
 * member name and read back through the MySettingsExtension helpers.
 */
using System;
using System.Reactive.Subjects;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;
using IConfigurationProvider = MelnoMex.Interfaces.Client.Configuration.IConfigurationProvider;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet
{
    public class RvTimeRecordingSettings : RvSettings
    {
        /// <summary>
        /// Written by member name through ToString (e.g. "Automatic") and parsed back by
        /// AsSubmission. Member names therefore act as stored values, and renaming one changes both
        /// what is written and what must be parsed on read.
        /// </summary>
        public enum SubmissionType
        {
            Manual,
            Prompt,
            Automatic
        }

        /// <summary>
        /// Persisted by member name like SubmissionType, and read back with AsTimeMode.
        /// </summary>
        public enum TimeMode
        {
            Duration, //i.e. hrs:mins
            Units
        }
        /// <summary>
        /// Persisted by member name, and read back with AsGridDisplayMode.
        /// </summary>
        public enum GridDisplayMode
        {
            Calendar,
            Stacked
        }

        /// <summary>
        /// Typed as ISubject so that Set can push into it, while Stream hands callers only the
        /// observable side.
        /// </summary>
        private ISubject<RvTimeRecordingSettings> _stream;

        public IObservable<RvTimeRecordingSettings> Stream
        {
            get
            {
                return _stream;
            }
        }

        public RvTimeRecordingSettings(IConfigurationProvider provider)
            : base(provider)
        {
            // Seeding the BehaviorSubject with this means each subscriber receives the instance as
            // soon as it subscribes, before any change, and then again on every Set. The same
            // object is emitted every time, so subscribers read the current property values rather
            // than a snapshot taken at the moment of the change.
            _stream = new BehaviorSubject<RvTimeRecordingSettings>(this);
        }


        /// <summary>
        /// Every property setter in this class routes through this override, so any change raises a
        /// notification, including JSON-backed and raw-string properties.
        /// </summary>
        public override void Set(string key, string value)
        {
            // The base write happens before OnNext so that subscribers reacting to the
            // notification already read the new value.
            base.Set(key, value);
            _stream.OnNext(this);
        }

        public bool TimeCaptureEnabled
        {
            get
            {
                // Get returns a string here, since the As* conversions are string extensions.
                // Booleans are written by ToString as "True" or "False" and converted back by
                // AsBool.
                return Get("TimeCaptureEnabled", true).AsBool();
            }
            set
            {
                Set("TimeCaptureEnabled", value.ToString());
            }
        }

        [NoOverride]
        public IsRequiredSetting ChargeLevelRequired
        {
            get
            {
                // IsRequiredSetting values are written with ToString and parsed back by
                // AsIsRequiredSetting. Hidden is passed to Get as the default.
                return Get("ChargeLevelRequired", IsRequiredSetting.Hidden).AsIsRequiredSetting();
            }
            set
            {
                Set("ChargeLevelRequired", value.ToString());
            }
        }

        public int? ChargeLevel
        {
            get
            {
                // Null is passed as the default and AsNullableInt converts whatever string comes
                // back. The setter stores the int? through ToString.
                return Get("ChargeLevel", null).AsNullableInt();
            }
            set
            {
                Set("ChargeLevel", value.ToString());
            }
        }

        public bool UseSmartSettings
        {
            get
            {
                return Get("UseSmartSettings", true).AsBool();
            }
            set
            {
                Set("UseSmartSettings", value.ToString());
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

        [NoOverride]
        public IsRequiredSetting UnitsPerHourRequired
        {
            get
            {
                return Get("UnitsPerHourRequired", IsRequiredSetting.Hidden).AsIsRequiredSetting();
            }
            set
            {
                Set("UnitsPerHourRequired", value.ToString());
            }
        }
        public int UnitsPerHour
        {
            get
            {
                // The key differs from the property name. Saved values are found only by this
                // exact key, so it must stay unchanged if the property is renamed.
                return Get("Timesheet Units Per Hour", 10).AsInt();
            }
            set
            {
                Set("Timesheet Units Per Hour", value.ToString());
            }
        }

        public SubmissionType BackOfficeSubmission
        {
            get
            {
                // The enum member is passed to Get as the default, and AsSubmission parses the
                // stored name back into a SubmissionType.
                return Get("BackOfficeSubmission", SubmissionType.Automatic).AsSubmission();
            }
            set
            {
                Set("BackOfficeSubmission", value.ToString());
            }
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

        public bool SummaryIncludesClientName
        {
            get
            {
                return Get("SummaryIncludesClientName", true).AsBool();
            }
            set
            {
                Set("SummaryIncludesClientName", value.ToString());
            }
        }
        public bool SummaryIncludesFileNumber
        {
            get
            {
                return Get("SummaryIncludesFileNumber", false).AsBool();
            }
            set
            {
                Set("SummaryIncludesFileNumber", value.ToString());
            }
        }
        public bool SummaryIncludesMatterTitle
        {
            get
            {
                return Get("SummaryIncludesMatterTitle", true).AsBool();
            }
            set
            {
                Set("SummaryIncludesMatterTitle", value.ToString());
            }
        }
        public bool SummaryIncludesActivity
        {
            get
            {
                return Get("SummaryIncludesActivity", false).AsBool();
            }
            set
            {
                Set("SummaryIncludesActivity", value.ToString());
            }
        }
        public bool SummaryIncludesBillingNotes
        {
            get
            {
                return Get("SummaryIncludesBillingNotes", false).AsBool();
            }
            set
            {
                Set("SummaryIncludesBillingNotes", value.ToString());
            }
        }


        public TimeMode TimeCaptureMode
        {
            get
            {
                // Duration is passed as the default, and the stored member name is parsed back by
                // AsTimeMode.
                return Get("TimeCaptureMode", TimeMode.Duration).AsTimeMode();
            }
            set
            {
                Set("TimeCaptureMode", value.ToString());
            }
        }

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
                // The key is ShowTimerActivity, not the property name. Keep it unchanged when
                // renaming the property so that saved values still load.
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

        public decimal ExpectedHoursPerDay
        {
            get
            {
                // The default is given as the integer 8. The setter writes decimal.ToString(),
                // which formats with the current culture, and AsDecimal converts the stored string
                // back.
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
                // This uses its own key, independent of ExpectedHoursPerDay, although both pass 8
                // as the default.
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

        public RvTimeslipActivity PhoneCallDefaultActivity
        {
            get
            {
                // A null string is returned as null without deserialising. Otherwise the stored
                // JSON is turned back into an RvTimeslipActivity.
                var rs = Get("PhoneCallDefaultActivity", null);
                if (rs != null)
                    return rs.FromJson<RvTimeslipActivity>();
                return null;
            }
            set
            {
                // The object round-trips through JSON, so each get deserialises a new instance
                // rather than returning the one assigned. Changing a returned object's fields is
                // not stored until it is assigned back.
                Set("PhoneCallDefaultActivity", value.ToJson());
            }
        }


        public RvTimeslipActivity DefaultActivity
        {
            get
            {
                // This follows the same null check then deserialise steps as
                // PhoneCallDefaultActivity, under its own key.
                var rs = Get("DefaultActivity", null);
                if (rs != null)
                    return rs.FromJson<RvTimeslipActivity>();
                return null;
            }
            set
            {
                Set("DefaultActivity", value.ToJson());
            }
        }

        public RvMatterSummary DefaultMatter
        {
            get
            {
                // This uses the same null check then deserialise pattern, but yields an
                // RvMatterSummary.
                var rs = Get("DefaultMatter", null);
                if (rs != null)
                    return rs.FromJson<RvMatterSummary>();
                return null;
            }
            set
            {
                Set("DefaultMatter", value.ToJson());
            }
        }

        public RvTimesheetRecentNarrative[] RecentNarratives
        {
            get
            {
                // The default is an empty array serialised to JSON, so with that default the
                // getter yields an empty array rather than null. Each get deserialises a fresh
                // array. To persist edits and notify the stream, assign a whole new array.
                return Get("RecentNarratives", new RvTimesheetRecentNarrative[] { }.ToJson()).FromJson<RvTimesheetRecentNarrative[]>();
            }
            set
            {
                Set("RecentNarratives", value.ToJson());
            }
        }
        public ActivityInfo[] ActivityButtons
        {
            get
            {
                // Null is passed as the default, and the stored string goes directly to FromJson
                // to produce the array.
                return Get("ActivityButtons", null).FromJson<ActivityInfo[]>();
            }
            set
            {
                // As with RecentNarratives, changes are kept only by assigning an array, because
                // every get deserialises a separate copy.
                Set("ActivityButtons", value.ToJson());
            }
        }

        public int DefaultDurationUnits
        {
            get
            {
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

        public GridDisplayMode TimeGridDisplayMode
        {
            get
            {
                // Stacked is passed as the default, and AsGridDisplayMode parses the stored member
                // name.
                return Get("TimeGridDisplayMode", GridDisplayMode.Stacked).AsGridDisplayMode();
            }
            set
            {
                Set("TimeGridDisplayMode", value.ToString());
            }
        }

        public bool PhoneTimeCapture
        {
            get
            {
                return Get("PhoneTimeCapture", true).AsBool();
            }
            set
            {
                Set("PhoneTimeCapture", value.ToString());
            }
        }
        public int? ActivityIdForPhoneCalls
        {
            get
            {
                // This is stored through int?.ToString and read back by AsNullableInt, with null
                // passed as the default.
                return Get("ActivityIdForPhoneCalls", null).AsNullableInt();
            }
            set
            {
                Set("ActivityIdForPhoneCalls", value.ToString());
            }
        }
        public bool EmailTimeCapture
        {
            get
            {
                return Get("EmailTimeCapture", false).AsBool();
            }
            set
            {
                Set("EmailTimeCapture", value.ToString());
            }
        }
        public int? ActivityIdForEmail
        {
            get
            {
                return Get("ActivityIdForEmail", null).AsNullableInt();
            }
            set
            {
                Set("ActivityIdForEmail", value.ToString());
            }
        }

        public bool CreateTimeslipEmail
        {
            get
            {
                return Get("CreateTimeslipEmail", false).AsBool();
            }
            set
            {
                Set("CreateTimeslipEmail", value.ToString());
            }
        }
        public string EmailTo
        {
            get
            {
                // Strings are stored and returned as they are, with no conversion on either side.
                return Get("EmailTo", null);
            }
            set
            {
                Set("EmailTo", value);
            }
        }

        public bool CreateTimeslipInCalendar
        {
            get
            {
                return Get("CreateTimeslipInCalendar", false).AsBool();
            }
            set
            {
                Set("CreateTimeslipInCalendar", value.ToString());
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
                return Get("TimeslipContactInfo", null);
            }
            set
            {
                Set("TimeslipContactInfo", value);
            }
        }
    }


    /// <summary>
    /// Each helper turns a stored enum name back into its nested enum through the generic AsEnum.
    /// This matches the value.ToString() that the setters write.
    /// </summary>
    public static class MySettingsExtension
    {
        public static RvTimeRecordingSettings.SubmissionType AsSubmission(this string serialised)
        {
            return serialised.AsEnum<RvTimeRecordingSettings.SubmissionType>();
        }

        public static RvTimeRecordingSettings.TimeMode AsTimeMode(this string serialised)
        {
            return serialised.AsEnum<RvTimeRecordingSettings.TimeMode>();
        }

        public static RvTimeRecordingSettings.GridDisplayMode AsGridDisplayMode(this string serialised)
        {
            return serialised.AsEnum<RvTimeRecordingSettings.GridDisplayMode>();
        }

    }



}
