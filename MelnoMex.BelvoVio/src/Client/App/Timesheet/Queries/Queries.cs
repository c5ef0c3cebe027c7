/*
 * A user-scoped query for the activities available to one user, and the row type for each activity
 * with its ID and VIP flag.
 */
using MelnoMex.BelvoVio.Client.App.User.Model;
using MelnoMex.BelvoVio.Client.Querys;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Client.App.Timesheet.Queries
{
    public class LookupTimeslipActivitiesForUser : UserQry<RvActvityForUser[]>
    {
        public LookupTimeslipActivitiesForUser() : base(null, null) { }

        public LookupTimeslipActivitiesForUser(string tenant, string userName) : base(tenant, userName)
        {
        }
    }

    /// <summary>
    /// Activity and StringValue share one backing value, so setting either one changes both.
    /// </summary>
    public class RvActvityForUser
    {
        public string StringValue { get; set; }
        public string Activity { get { return StringValue; } set { StringValue = value; } }

        public bool IsVIP { get; set; }
        public int ID { get; set; }
    }
}
