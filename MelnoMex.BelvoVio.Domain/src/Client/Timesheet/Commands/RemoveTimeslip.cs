/*
 * Command to remove one timeslip, given either as a full timeslip or as just its id, with tenant
 * and user name null unless passed.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands
{
    using MelnoMex.BelvoVio.Client.Commands;
    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class RemoveTimeslip : UserCmd<bool>
    {
        public RvTimeslip Timeslip { get; private set; }

        public RemoveTimeslip()
        { }

        public RemoveTimeslip(RvTimeslip timeslip)
            : this(null, null, timeslip)
        { }

        public RemoveTimeslip(string tenant, string userName, RvTimeslip timeslip)
            : base(tenant, userName)
        {
            Timeslip = timeslip;
        }

        public RemoveTimeslip(int timeslipID)
            : this(null, null, timeslipID)
        { }

        public RemoveTimeslip(string tenant, string userName, int timeslipID)
            : base(tenant, userName)
        {
            // Only the id is needed, so a timeslip holding just that id is built.
            Timeslip = new RvTimeslip(timeslipID);
        }
    }
}
