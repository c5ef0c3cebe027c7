/*
 * Display state for one row of the drafts list, built from a timeslip summary and the current time
 * capture mode. SetTimeslip fills the stored fields once per timeslip, while the initials, icon
 * colour and activity line are computed from the timeslip on every read. A null timeslip stands
 * for the row used to start a new timeslip.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BelvoVio.Common;
using BelvoVio.GraphQL.Client.Query.Result;
using BelvoVio.Helpers;
using Xamarin.Forms;

namespace BelvoVio.Features.Timesheet.Drafts
{
    public class DraftCellModel
    {
        public bool HasError { get; set; }

        public Color BackgroundColor { get; set; }

        public string UnitsDisplay { get; set; }

        public bool ShowRefreshIcon { get; set; }

        public TimeslipSummary Timeslip { get; private set; }
        public string TimeslipTitle { get; set; }

        public string TypeInitial
        {
            get
            {
                // Letters only, empty words removed. For "Family Law" this gives "FL"; a single
                // word uses up to its first two letters, and a category with no letters gives "".
                var strArray = (Timeslip?.MatterCategory?.Split(' ') ?? new[] { "" }).Select(s => Regex.Replace(s, "[^a-zA-Z]", "")).Where(s => !s.IsNullOrWhitespace()).ToArray();
                // The row without a timeslip shows "+", and a timeslip with no category shows
                // "De".
                if (Timeslip == null)
                    return "+";
                else if (Timeslip.MatterCategory == null)
                    return "De";
                else if (strArray.Length > 1)
                    return "{0}{1}".FormatWith(strArray[0][0], strArray[1][0]);
                else if (strArray.Length == 0)
                    return "";
                else
                    return strArray[0].Substring(0, Math.Min(2, strArray[0].Length));
            }
        }

        public Color IconColor
        {
            get
            {
                // A category that yields no letters gets gray. Otherwise the category's hash picks
                // a palette entry, with Math.Abs keeping the index non-negative: a hash of -7 with
                // five colours gives index 2.
                if (TypeInitial.IsNullOrWhitespace())
                    return Color.Gray;

                else
                    return AppConst.MatterColors[Math.Abs(Timeslip?.MatterCategory?.CalculateHash() ?? 0) % AppConst.MatterColors.Length];
            }
        }

        public string ActivityAndTitle
        {
            get
            {
                // Null only when both parts are blank, so one side can still be empty, as in " |
                // Call".
                if (Timeslip == null || (Timeslip.ActivityDescription.IsNullOrWhitespace() && Timeslip.Title.IsNullOrWhitespace()))
                    return null;
                else
                    return "{0} | {1}".FormatWith(Timeslip?.ActivityDescription, Timeslip?.Title);
            }
        }

        public DraftCellModel(TimeslipSummary timeslip, TimeMode timeMode)
        {
            SetTimeslip(timeslip, timeMode);
        }

        public void SetTimeslip(TimeslipSummary timeslip, TimeMode timeMode)
        {
            Timeslip = timeslip;
            if (timeslip != null)
            {
                // In units mode a value of 1 reads "1 Unit" and 3 reads "3 Units"; any other mode
                // shows the worked minutes formatted as text.
                UnitsDisplay = timeMode == TimeMode.Units ? "{0} Unit{1}".FormatWith(timeslip.Units, timeslip.Units == 1 ? "" : "s") : MinutesToString.ConvertTotalMinsToString(Timeslip.TimeWorked.TotalMinutes);
                // The refresh icon and the error flag never both show: the icon needs an unsynced
                // timeslip with no sync error id, and the error needs that id.
                ShowRefreshIcon = !timeslip.IsSynced && !timeslip.SyncErrorID.HasValue;
                HasError = timeslip?.SyncErrorID != null;
                TimeslipTitle = Timeslip.Client;
            }
            else
                TimeslipTitle = "New Timeslip";

            // Also covers a timeslip whose client is blank.
            if (TimeslipTitle.IsNullOrWhitespace()) TimeslipTitle = "No Matter Selected";
        }
    }
}
