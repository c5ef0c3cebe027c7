/*
 * Wraps one InProgressTimer as a list row. It turns the JSON timeslip stored on the timer into
 * display text, and picks an icon and a button colour from whether the timer is running.
 */
using Newtonsoft.Json;
using BelvoVio.GraphQL.Client.Query.Result;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BelvoVio.Features.BelvoVio_Mobile.Timers
{
    public class TimerCellModel
    {
        public InProgressTimer Timer { get; set; }
        /// <summary>
        /// Parses Timer.TimeslipString on every read with nothing cached, so each property below
        /// reparses it, often more than once.
        /// </summary>
        public TimeslipSummary Timeslip
        {
            get
            {
                return JsonConvert.DeserializeObject<TimeslipSummary>(Timer.TimeslipString);
            }
        }

        public string TypeInitial
        {
            get
            {
                if (Timeslip == null || Timeslip.MatterCategory.IsNullOrWhitespace())
                    return "";

                // Words are split on spaces and stripped of non-letters, and any word left empty
                // is dropped. For example, "Wills & Estates" yields "WE".
                var split = Timeslip.MatterCategory?.Split(' ') ?? new string[] { "Default" };

                //Lets get rid of anything that isnt a letter
                split = split.Select((s) => Regex.Replace(s, "[^a-zA-Z]", ""))
                            .Where((s) => !s.IsNullOrWhitespace())
                            .ToArray();
                if (split.Length == 0)
                    return "";

                // Two or more words take their first letters, e.g. "Family Law" gives "FL"; one
                // word takes up to its first two letters, e.g. "Probate" gives "Pr".
                if (split.Length > 1)
                    return "{0}{1}".FormatWith(split[0][0], split[1][0]);
                else
                    return split[0].Substring(0, Math.Min(2, split[0].Length));
            }
        }

        public string Icon
        {
            get
            {
                return Timer.IsRunning ? "pause_icon.png" : "play_icon.png";
            }
        }

        public string ActivityAndTitle
        {
            get
            {
                if (Timeslip == null)
                    return "";
                // Joins the activity and the title with " | ", leaving out the separator when the
                // title is blank.
                return "{0}{1}".FormatWith(Timeslip.ActivityDescription, Timeslip.Title.IsNullOrWhitespace() ? "" : " | {0}".FormatWith(Timeslip.Title));
            }
        }

        public string Client
        {
            get
            {
                if (Timeslip == null)
                    return "Create New Timer";

                return Timeslip.Client.IsNullOrWhitespace() ? "No Matter Selected" : Timeslip.Client;
            }
        }

        public string UnitsDisplay
        {
            get
            {
                //'2:56'
                if (Timeslip == null)
                    return "";
                // Hours are total hours, so they can pass 24, and minutes are padded to two
                // digits. For example, 1 day 2 hours 5 minutes shows as "26:05".
                var duration = Timer.CurrentDuration;
                return "{0}:{1}".FormatWith((int)duration.TotalHours, duration.Minutes >= 10 ? duration.Minutes.ToString() : "0{0}".FormatWith(duration.Minutes));
            }
        }
        
        public Color ButtonColor
        {
            get
            {
                // Green while running, otherwise the app's background grey.
                return Timer.IsRunning ? Color.FromHex("#33cc66") : AppConst.BackgroundGrey;
            }
        }
    }
}
