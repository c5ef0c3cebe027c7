/*
 * Command that creates a timeslip already marked for syncing: every field-based constructor passes
 * true for the base class's sync flag. Activities are given as an activity object or a description
 * rather than an id, so the base receives a null activity id and the activity is attached to the
 * built timeslip afterwards.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands
{
    using System;

    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Model;

    public class CreateAndSubmitTimeslip : CreateTimeslip
    {
        public CreateAndSubmitTimeslip()
        { }

        public CreateAndSubmitTimeslip(RvTimeslip timeslip)
            : base(timeslip)
        {
        }

        public CreateAndSubmitTimeslip(
            string tenant,
            string userName,
            RvTimeslip timeslip)
            : base(tenant, userName, timeslip)
        {
        }

        public CreateAndSubmitTimeslip(
            DateTimeOffset itemDate,
            TimeSpan timeWorked,
            RvTimeslipActivity activity,
            int? matterId=null,
            TimeSpan? startTime = null,
            TimeSpan? endTime = null,
            int? chargeLevelId = null,
            string note = null,
            int? units = null)
            : this(null, null, itemDate, timeWorked, activity, matterId, startTime, endTime, chargeLevelId, note, units)
        { }

        /// <summary>
        /// The base constructor runs first and assigns Timeslip, which the body then needs; the
        /// shorter overload supplies a null tenant and user name.
        /// </summary>
        public CreateAndSubmitTimeslip(
            string tenant,
            string userName,
            DateTimeOffset itemDate,
            TimeSpan timeWorked,
            RvTimeslipActivity activity,
            int? matterId = null,
            TimeSpan? startTime = null,
            TimeSpan? endTime = null,
            int? chargeLevelId = null,
            string note = null,
            int? units = null)
            : base(tenant, userName, itemDate, timeWorked, null, matterId, true, startTime, endTime, chargeLevelId, note, units)
        {
            Timeslip.AssociateActivity(activity);
        }

        /// <summary>
        /// Tied to a matter and a free-text activity: the charge level is always null here, and the
        /// activity is built with no id, only the given description.
        /// </summary>
        public CreateAndSubmitTimeslip(
            DateTimeOffset itemDate,
            TimeSpan timeWorked,
            string activityDescription,
            int matterId,
            string note,
            TimeSpan? startTime = null,
            TimeSpan? endTime = null,
            int? units = null)
            : base(null, null, itemDate, timeWorked, null, matterId, true, startTime, endTime, null, note, units)
        {
            Timeslip.AssociateActivity(new RvTimeslipActivity(null, activityDescription));
        }
    }
}
