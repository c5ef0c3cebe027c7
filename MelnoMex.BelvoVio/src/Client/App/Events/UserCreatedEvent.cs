using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// A user (Username) was added to the firm.
    /// </summary>
    public class UserCreatedEvent : FirmDomainEvent
    {
        public string Username { get; set; }

        public UserCreatedEvent()
        {
        }

        public UserCreatedEvent(string username)
        {
            Username = username;
        }
    }
}
