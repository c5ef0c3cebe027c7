/*
 * Holds the display text, icon, colour and defaults for one time-slip activity, such as its notes,
 * type, default matter and optional default duration, for building menu buttons.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using BelvoVio.Common;

namespace MelnoMex.BelvoVio.Client.App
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
        public RvMatterSummary DefaultMatter { get; set; }
        public TimeSpan? DefaultDuration { get; set; }

        public ActivityInfo()
        {
            // DefaultButton is set explicitly; every other property keeps its type default, null
            // or false, until a caller assigns it.
            DefaultButton = false;
        }

        /// <summary>
        /// Stores the icon string as given and returns this same instance, so the call can be
        /// chained after construction.
        /// </summary>
        public ActivityInfo SetIconFromPlatformFile(string icon)
        {
            Icon = icon;
            return this;
        }
    }
}
