/*
 * Command carrying a timeslip to create, either supplied whole or built from separate fields.
 * Overloads without tenant and user name pass null for both to the user command base; the
 * parameterless constructor leaves Timeslip null.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands
{
    using System;

    using MelnoMex.BelvoVio.Client.Commands;
    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class CreateTimeslip : UserCmd<int>
    {
        public RvTimeslip Timeslip { get; private set; }

        public CreateTimeslip()
        { }

        public CreateTimeslip(RvTimeslip timeslip)
            : this(null, null, timeslip)
        { }

        /// <summary>
        /// Stores the given timeslip reference unchanged, null included.
        /// </summary>
        public CreateTimeslip(string tenant, string userName, RvTimeslip timeslip)
            : base(tenant, userName)
        {
            Timeslip = timeslip;
        }

        /// <summary>
        /// canSync defaults to false, so slips built here are not marked for syncing unless asked;
        /// CreateAndSubmitTimeslip passes true.
        /// </summary>
        public CreateTimeslip(
            DateTimeOffset itemDate,
            TimeSpan timeWorked,
            int? actvityId,
            int? matterId = null,
            bool? canSync = false,
            TimeSpan? startTime = null,
            TimeSpan? endTime = null,
            int? chargeLevelId = null,
            string note = null,
            int? units = null)
            : this(null, null, itemDate, timeWorked, actvityId, matterId, canSync, startTime, endTime, chargeLevelId, note, units)
        { }

        public CreateTimeslip(
            string tenant,
            string userName,
            DateTimeOffset itemDate,
            TimeSpan timeWorked,
            int? actvityId,
            int? matterId = null,
            bool? canSync = false,
            TimeSpan? startTime = null,
            TimeSpan? endTime = null,
            int? chargeLevelId = null,
            string note = null,
            int? units = null)
            : base(tenant, userName)
        {
            // DateTimeOffset.DateTime drops the offset: 09:00 at +10:00 becomes 09:00 with no
            // offset attached.
            Timeslip = new RvTimeslip(itemDate.DateTime, timeWorked, actvityId, matterId, canSync, startTime, endTime, chargeLevelId, note, units);
        }
    }
}
