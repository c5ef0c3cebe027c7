/*
 * Wraps a TimesheetActivity for a selectable list, deriving its display text and favourite star
 * icon from that activity.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public class SelectActivityCellModel
    {
        public bool IsSelected { get; set; }

        public TimesheetActivity Activity { get; set; }

        public string DisplayText { get; set; }

        /// <summary>
        /// Reads and writes straight through to Activity.IsVIP, so toggling it changes the wrapped
        /// activity object itself.
        /// </summary>
        public bool IsFavourite
        {
            get
            {
                return Activity.IsVIP;
            }
            set
            {
                Activity.IsVIP = value;
            }
        }

        public bool CanFav => FavIcon != "";

        /// <summary>
        /// Returns empty when Id is -1 on anything but the #default# entry, which also makes CanFav
        /// false. Otherwise it returns an outline star for a non-favourite and a filled one for a
        /// favourite; for example, Id 5 with IsVIP true gives nav_sha_star_fill.png.
        /// </summary>
        public string FavIcon
        {
            get
            {
                var val = Activity.Id;
                if(val == -1 && Activity.StringValue != "#default#")
                {
                    return "";
                }
                if(IsFavourite == false)
                {
                    return "nav_sha_star.png";
                }
                return "nav_sha_star_fill.png";

            }
        }

        public SelectActivityCellModel(TimesheetActivity activity, bool isSelected)
        {
            Activity = activity;
            // The suffix is added after the placeholder check, so a firm #default# entry reads
            // None Selected (Internal).
            DisplayText = activity.StringValue == "#default#" ? "None Selected" : activity.StringValue;
            if (Activity.IsFirmActivity)
            {
                DisplayText += " (Internal)";

            }

            IsSelected = isSelected;
        }
    }
}
