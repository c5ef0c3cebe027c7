namespace MelnoMex.BelvoVio.Domain.Events
{
    /// <summary>
    /// Base for events addressed to one user of a tenant.
    /// </summary>
    public class UserDomainEvent : TenantDomainEvent
    {
        public string UserName { get; protected set; }

        public UserDomainEvent()
        {
        }

        public UserDomainEvent(string tenant, string userName) : base(tenant)
        {
            UserName = userName;
        }
    }
}
