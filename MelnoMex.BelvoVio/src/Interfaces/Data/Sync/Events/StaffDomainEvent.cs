/*
 * Base for staff events, adding a staff code to the firm event base; only the two-argument
 * constructor passes a tenant, the others pass null.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class StaffDomainEvent : FirmDomainEvent
    {
        public string StaffCode { get; private set; }

        public StaffDomainEvent() : base(null)
        {
        }

        public StaffDomainEvent(string tenant, string staffCode) : base(tenant)
        {
            StaffCode = staffCode;
        }

        public StaffDomainEvent(string staffCode) : base(null)
        {
            StaffCode = staffCode;
        }
    }
}
