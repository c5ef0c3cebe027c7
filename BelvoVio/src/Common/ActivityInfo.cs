/*
 * Mutable description of a timesheet activity button: its icon, colour and title, the activity
 * text, an optional default matter and duration, and flags for which fields the user may change.
 * The instance is filled in by setting properties after construction.
 */
using System;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio.Common
{
    public class ActivityInfo
    {
        public string Icon { get; set; }
        public string Color { get; set; }
        public string Title { get; set; }
        public string Activity { get; set; }
        public bool CanEditActivity { get; set; }


        public string[] Activities { get; set; }
        public string Notes { get; set; }

        public ActivityType Type { get; set; }

        public bool DefaultButton { get; set; }
        public bool LocallyCustomisedButton { get; set; }
        public MatterSummary DefaultMatter { get; set; }
        public TimeSpan? DefaultDuration { get; set; }
        public bool NoMatter { get; set; }
        public bool CanChangeTime { get; set; }
        public bool CanChangeNotes { get; set; }
        public string TimeLabel { get; set; }

        /// <summary>
        /// The constructor turns on editing of the activity, time and notes, so a new instance
        /// allows all edits until a caller clears a flag; DefaultButton starts false.
        /// </summary>
        public ActivityInfo()
        {
            DefaultButton = false;
            CanChangeNotes = true;
            CanChangeTime = true;
            CanEditActivity = true;
        }

        /// <summary>
        /// Sets Icon and returns this same instance, so it can be chained straight after
        /// construction.
        /// </summary>
        public ActivityInfo SetIconFromPlatformFile(string icon)
        {
            Icon = icon;
            return this;
        }
    }
}
