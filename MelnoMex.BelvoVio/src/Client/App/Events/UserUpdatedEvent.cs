using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Client.App.Events
{
    /// <summary>
    /// A user's (Username) display name, organisation and brand changed; BrandId may be null.
    /// </summary>
    public class UserUpdatedEvent : FirmDomainEvent
    {
        public string Username { get; set; }

        public string FriendlyName { get; set; }

        public string Organisation { get; set; }

        public int? BrandId { get; set; }

        public UserUpdatedEvent()
        {
        }

        public UserUpdatedEvent(string username, string friendlyName, string organisation, int? brandId)
        {
            Username = username;
            FriendlyName = friendlyName;
            Organisation = organisation;
            BrandId = brandId;
        }
    }
}
