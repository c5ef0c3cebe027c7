/*
 * Records, as a tenant domain event that is also a party event, that the individual with NameKey
 * became a client contact of the organisation with OrganisationNameKey.
 */
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    /// <summary>
    /// An individual (NameKey) made a client contact of the organisation OrganisationNameKey.
    /// </summary>
    public class ClientContactAssociatedWithOrganisationEvent : Domain.Events.TenantDomainEvent, IPartyEvent
    {
        public string OrganisationNameKey { get; private set; }

        public string NameKey { get; private set; }

        public ClientContactAssociatedWithOrganisationEvent()
        {
        }

        /// <summary>
        /// The organisation's key comes first and the individual's key second; no tenant is passed
        /// here.
        /// </summary>
        public ClientContactAssociatedWithOrganisationEvent(string organisationNameKey, string nameKey)
        {
            OrganisationNameKey = organisationNameKey;
            NameKey = nameKey;
        }
    }
}
