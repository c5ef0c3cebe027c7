namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// A changed email address of an individual party. It is a NameUpdatedEvent, so applying it
    /// also applies its name changes.
    /// </summary>
    public class EmailUpdatedForPartyEvent : NameUpdatedEvent
    {
        public string AddressType { get; private set; }

        public string Address { get; private set; }

        public EmailUpdatedForPartyEvent()
        {
        }

        public EmailUpdatedForPartyEvent(string nameKey, string addressType, string address)
            : base(nameKey)
        {
            AddressType = addressType;
            Address = address;
        }

        public EmailUpdatedForPartyEvent(string fileNumber, string relationshipCategorty, string type, string nameKey, string addressType, string address)
            : base(fileNumber, relationshipCategorty, type, nameKey)
        {
            AddressType = addressType;
            Address = address;
        }
    }
}
