using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// StaffCode hides the base property. The two-argument constructor sets both, with the
    /// tenant.
    /// </summary>
    public class StaffFiredEvent : StaffDomainEvent
    {
        public string StaffCode { get; private set; }

        public StaffFiredEvent() : base(null)
        {
        }

        public StaffFiredEvent(string tenant, string staffCode) : base(tenant, staffCode)
        {
            StaffCode = staffCode;
        }
    }
}
