/*
 * Staff event recording a role description assigned to a staff code, with IsExternal false unless
 * the caller passes true.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class StaffRoleAssignedEvent : StaffDomainEvent
    {
        public string Description { get; private set; }
        public bool IsExternal { get; private set; }
        public StaffRoleAssignedEvent() : base(null)
        {
        }

        public StaffRoleAssignedEvent(string staffCode, string description, bool isExternal = false) : base(staffCode)
        {
            Description = description;
            IsExternal = isExternal;
        }
    }
}
