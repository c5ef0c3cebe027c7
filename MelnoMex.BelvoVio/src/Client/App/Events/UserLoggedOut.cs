using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// The user logged out; the tenant, once assigned, says which tenant the app stays on.
    /// </summary>
    public class UserLoggedOut : TenantDomainEvent
    {
        public UserLoggedOut()
        {
        }
    }
}
