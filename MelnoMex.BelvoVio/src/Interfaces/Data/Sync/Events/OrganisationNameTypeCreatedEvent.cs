/*
 * Party event for a newly created organisation name type on a matter, adding a byte Sequence to
 * the base fields.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationNameTypeCreatedEvent : OrganisationAssociatedWithMatterEvent, IPartyEvent
    {
        public byte Sequence { get; private set; }

        public OrganisationNameTypeCreatedEvent()
        {
        }

        /// <summary>
        /// Through the six-argument base the company name is also stored as NameKey; tenant and
        /// matter title are null.
        /// </summary>
        public OrganisationNameTypeCreatedEvent(
            string fileNumber,
            string relationshipCategory,
			string organisationCategory,
            string companyName,
			byte sequence)
            : base(null, fileNumber, relationshipCategory, organisationCategory, companyName, (string)null)
        {
            Sequence = sequence;
        }
    }
}
