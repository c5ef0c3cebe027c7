using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.Common.Client.Reliability
{
    /// <summary>
    /// The tenant the app works for, shared by every service client.
    /// </summary>
    public class TenantCredentials : ITenantCredentials
    {
        public string Tenant { get; set; }
    }
}
