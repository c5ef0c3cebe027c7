using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// A user logged in and was given a token. Roles starts empty rather than null.
    /// </summary>
    public class UserLoggedIn : TenantDomainEvent
    {
        public string UserName { get; private set; }

        public string Token { get; private set; }

        public string FriendlyName { get; private set; }

        public bool RememberMe { get; set; }

        public string[] Roles { get; set; }

        public UserLoggedIn()
        {
            Roles = new string[0];
        }

        public UserLoggedIn(string userName, string token, string friendlyName) : this()
        {
            UserName = userName;
            Token = token;
            FriendlyName = friendlyName;
        }
    }
}
