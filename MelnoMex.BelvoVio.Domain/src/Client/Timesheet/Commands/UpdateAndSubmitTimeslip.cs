/*
 * Command that updates an existing timeslip and marks it for syncing in one step. It reuses
 * UpdateTimeslip entirely; the field-based constructors differ only by passing true for the sync
 * flag, which UpdateTimeslip otherwise defaults to false.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands
{
    using System;

    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class UpdateAndSubmitTimeslip : UpdateTimeslip
    {
        public UpdateAndSubmitTimeslip()
        { }

        /// <summary>
        /// A supplied timeslip is stored as is, so its own sync flag is not forced to true here.
        /// </summary>
        public UpdateAndSubmitTimeslip(RvTimeslip timeslip)
            : base(timeslip)
        {
        }

        public UpdateAndSubmitTimeslip(
            string tenant,
            string userName,
            RvTimeslip timeslip)
            : base(tenant, userName, timeslip)
        {
        }

        /// <summary>
        /// Goes straight to the base field overload rather than this class's tenant overload, so
        /// tenant and user name come out null through the base chain.
        /// </summary>
        public UpdateAndSubmitTimeslip(
            int timeslipID,
            DateTimeOffset itemDate,
            TimeSpan timeWorked,
            int? actvityId,
            int? matterId = null,
            TimeSpan? startTime = null,
            TimeSpan? endTime = null,
            int? chargeLevelId = null,
            string note = null,
            int? units = null)
            : base(timeslipID, itemDate, timeWorked, actvityId, matterId, true, startTime, endTime, chargeLevelId, note, units)
        { }

        public UpdateAndSubmitTimeslip(
            string tenant,
            string userName,
            int timeslipID,
            DateTimeOffset itemDate,
            TimeSpan timeWorked,
            int? actvityId,
            int? matterId = null,
            TimeSpan? startTime = null,
            TimeSpan? endTime = null,
            int? chargeLevelId = null,
            string note = null,
            int? units = null)
            : base(tenant, userName, timeslipID, itemDate, timeWorked, actvityId, matterId, true, startTime, endTime, chargeLevelId, note, units)
        { }
    }
}
