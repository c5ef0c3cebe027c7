/*
 * An activity lookup whose text is exposed as TimeslipActivity. The two-argument constructor sets
 * the ID and the text, which AssociateActivity later copies onto a timeslip.
 */
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public class RvTimeslipActivity : RvLookupString
    {
        public string TimeslipActivity { get { return StringValue; } }
        public RvTimeslipActivity()
        {
        }

        public RvTimeslipActivity(int? id, string activity)
        {
            StringValue = activity;
            ID = id;
        }
    }
}
