using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// A login attempt for UserName was refused, with the reason shown to the user.
    /// </summary>
    public class UserLoginFailed : TenantDomainEvent
    {
        public string UserName { get; private set; }

        public string Message { get; private set; }

        public UserLoginFailed()
        {
        }

        public UserLoginFailed(string userName, string message)
        {
            UserName = userName;
            Message = message;
        }
    }
}
