/*
 * Firm-level event naming a role removed from the tenant. The role constructor passes a null
 * tenant to FirmDomainEvent.
 */
#pragma warning disable CS1591

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
    public class TenantRoleRemoved : FirmDomainEvent
    {
        public string Role { get; set; }

        public TenantRoleRemoved()
        {
        }

        public TenantRoleRemoved(string role) : base(null)
        {
            Role = role;
        }
    }
}
