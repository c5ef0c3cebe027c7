using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// A request to log in with these credentials; it carries the password, so it is not a domain
    /// event that gets recorded.
    /// </summary>
    public class UserLoggingIn : IEvent
    {
        public string UserName { get; private set; }

        public string Password { get; private set; }

        public bool RememberMe { get; private set; }

        public UserLoggingIn(string userName, string password, bool rememberMe)
        {
            UserName = userName;
            Password = password;
            RememberMe = rememberMe;
        }
    }
}
