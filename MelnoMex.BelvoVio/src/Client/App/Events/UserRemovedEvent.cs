using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// A user (Username) was removed from the firm.
    /// </summary>
    public class UserRemovedEvent : FirmDomainEvent
    {
        public string Username { get; set; }

        public UserRemovedEvent()
        {
        }

        public UserRemovedEvent(string username)
        {
            Username = username;
        }
    }
}
