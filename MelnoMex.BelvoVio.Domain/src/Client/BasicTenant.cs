using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.BelvoVio.Domain.Client
{
    /// <summary>
    /// A tenant known only by name, with the name of the user acting in it (may be null).
    /// </summary>
    public class BasicTenant : ITenantCredentials
    {
        public string Tenant { get; set; }

        public string UserName { get; set; }

        public BasicTenant(string tenant, string userName)
        {
            Tenant = tenant;
            UserName = userName;
        }
    }
}
