/*
 * Defines the domain events raised when timesheet narratives are logged and when timeslips are
 * created, removed, submitted or updated. Each event derives from TenantDomainEvent and carries a
 * single payload that is set through its constructor.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Events
{
    using MelnoMex.BelvoVio.Domain.Client.Timesheet;
    using MelnoMex.BelvoVio.Domain.Commanding;
    using MelnoMex.BelvoVio.Domain.Events;
    public class RecentNarrativeLogged : TenantDomainEvent
    {
        public RvTimesheetRecentNarrative Narrative { get; private set; }
        /// <summary>
        /// The parameterless constructor leaves Narrative null. Only the overload below sets it,
        /// and the private setter keeps it fixed afterwards.
        /// </summary>
        public RecentNarrativeLogged() { }
        public RecentNarrativeLogged(RvTimesheetRecentNarrative narrative)
        {
            Narrative = narrative;
        }
    }
    public class DefaultNarrativeLogged : TenantDomainEvent
    {
        public RvTimesheetDefaultNarrative Narrative { get; private set; }
        /// <summary>
        /// Has the same shape as RecentNarrativeLogged.
        /// RvTimesheetNarratives.SpecifyDefaultNarrative raises this event with the narrative it
        /// was given.
        /// </summary>
        public DefaultNarrativeLogged() { }
        public DefaultNarrativeLogged(RvTimesheetDefaultNarrative narrative)
        {
            Narrative = narrative;
        }
    }
    public class TimeslipCreated : TenantDomainEvent
    {
        public Domain.Client.Timesheet.Model.RvTimeslip Timeslip { get; private set; }
        /// <summary>
        /// The four timeslip events share this shape: a parameterless constructor that leaves
        /// Timeslip null, and one that records the timeslip the event concerns.
        /// </summary>
        public TimeslipCreated() { }
        public TimeslipCreated(Client.Timesheet.Model.RvTimeslip timeslip)
        {
            Timeslip = timeslip;
        }
    }
    public class TimeslipRemoved : TenantDomainEvent
    {
        public Domain.Client.Timesheet.Model.RvTimeslip Timeslip { get; private set; }
        public TimeslipRemoved() { }
        public TimeslipRemoved(Client.Timesheet.Model.RvTimeslip timeslip)
        {
            Timeslip = timeslip;
        }
    }
    public class TimeslipSubmitted : TenantDomainEvent
    {
        public Domain.Client.Timesheet.Model.RvTimeslip Timeslip { get; private set; }
        public TimeslipSubmitted() { }
        public TimeslipSubmitted(Client.Timesheet.Model.RvTimeslip timeslip)
        {
            Timeslip = timeslip;
        }
    }
    public class TimeslipUpdated : TenantDomainEvent
    {
        public Domain.Client.Timesheet.Model.RvTimeslip Timeslip { get; private set; }
        public TimeslipUpdated() { }
        public TimeslipUpdated(Client.Timesheet.Model.RvTimeslip timeslip)
        {
            Timeslip = timeslip;
        }
    }
}
