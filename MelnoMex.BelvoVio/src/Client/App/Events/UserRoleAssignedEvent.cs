using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// A user (Username) was given the role Role.
    /// </summary>
    public class UserRoleAssignedEvent : FirmDomainEvent
    {
        public string Username { get; set; }

        public string Role { get; set; }

        public UserRoleAssignedEvent()
        {
        }

        public UserRoleAssignedEvent(string username, string role)
        {
            Username = username;
            Role = role;
        }
    }
}
