using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    /// <summary>
    /// Base for events about one user of a tenant.
    /// </summary>
    public class TenantUserEvent : TenantDomainEvent
    {
        public string UserName { get; protected set; }

        public TenantUserEvent()
        {
        }

        public TenantUserEvent(string tenant, string userName) : base(tenant)
        {
            UserName = userName;
        }
    }
}
