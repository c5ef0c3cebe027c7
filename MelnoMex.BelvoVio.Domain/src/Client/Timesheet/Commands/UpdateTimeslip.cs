/*
 * Command carrying new field values for an existing timeslip. Field-based constructors build a
 * timeslip from the id alone and then apply the fields to it with Update, so the id and the
 * changes travel together in Timeslip.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands
{
    using System;

    using MelnoMex.BelvoVio.Client.Commands;
    using MelnoMex.BelvoVio.Client.Querys;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class UpdateTimeslip : UserCmd<bool>
    {
        public RvTimeslip Timeslip { get; private set; }

        public UpdateTimeslip()
        { }

        public UpdateTimeslip(RvTimeslip timeslip)
            : this(null, null, timeslip)
        { }

        public UpdateTimeslip(string tenant, string userName, RvTimeslip timeslip)
            : base(tenant, userName)
        {
            Timeslip = timeslip;
        }

        /// <summary>
        /// canSync defaults to false, while UpdateAndSubmitTimeslip passes true; tenant and user
        /// name are null here.
        /// </summary>
        public UpdateTimeslip(
            int timeslipID,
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
            : this(null, null, timeslipID, itemDate, timeWorked, actvityId, matterId, canSync, startTime, endTime, chargeLevelId, note, units)
        { }

        public UpdateTimeslip(
            string tenant,
            string userName,
            int timeslipID,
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
            // The id constructor runs first so that Update acts on a slip that already carries the
            // target id.
            Timeslip = new RvTimeslip(timeslipID);
            // itemDate loses its offset through DateTimeOffset.DateTime, keeping only the clock
            // time.
            Timeslip.Update(itemDate.DateTime, timeWorked, actvityId, matterId, canSync, startTime, endTime, chargeLevelId, note, units);
        }
    }
}
