/*
 * Command to submit one timeslip, named either by a full timeslip or by its id; overloads without
 * tenant and user name pass null for both.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands
{
    using MelnoMex.BelvoVio.Client.Commands;
    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class SubmitTimeslip : UserCmd<bool>
    {
        public RvTimeslip Timeslip { get; private set; }

        public SubmitTimeslip()
        { }

        public SubmitTimeslip(RvTimeslip timeslip)
            : this(null, null, timeslip)
        { }

        public SubmitTimeslip(string tenant, string userName, RvTimeslip timeslip)
            : base(tenant, userName)
        {
            Timeslip = timeslip;
        }

        public SubmitTimeslip(int timeslipID)
            : this(null, null, timeslipID)
        { }

        public SubmitTimeslip(string tenant, string userName, int timeslipID)
            : base(tenant, userName)
        {
            // Wraps the id in an otherwise empty timeslip so both overloads fill the same
            // property.
            Timeslip = new RvTimeslip(timeslipID);
        }
    }
}
