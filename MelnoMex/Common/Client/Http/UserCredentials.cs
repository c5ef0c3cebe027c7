using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// The app's one set of user credentials, also the tenant it works for.
    /// </summary>
    public class UserCredentials : IUserCredentials, ITenantCredentials
    {
        public string Tenant { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Key { get; set; }
        public string RefreshToken { get; set; }
    }
}
