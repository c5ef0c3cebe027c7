/*
 * Carries the data of a contact being linked to an organisation inside a matter relationship. It
 * holds the relationship key and category, the matter-name keys of both sides, the contact's name
 * key and the matter type. The setters are private, so in code only the full constructor fills
 * them.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class  ContactAssociatedWithOrganisationInMatterRelationshipEvent :  MatterDomainEvent, IMatterNameAddedEvent,IFilterByMatterTypeEvent
	{
		public int RelationshipKey { get; private set; }

		public string RelationshipCategory { get; private set; }

		public int OrganisationMatterNameKey { get; private set; }

		public int ContactMatterNameKey { get; private set; }

		public string ContactNameKey { get; private set; }

		/// <summary>
		/// Always returns ContactNameKey; it is computed on each read rather than stored.
		/// </summary>
		public string NameKey => ContactNameKey;

	    public string MatterType { get; private set; }


	    public ContactAssociatedWithOrganisationInMatterRelationshipEvent()
		{
		}

        /// <summary>
        /// Passes null as the first base argument together with the file number.
        /// </summary>
        public ContactAssociatedWithOrganisationInMatterRelationshipEvent(string fileNumber,
			int relationshipKey, 
			int organisationMatterNamekey,
			string contactNamekey,
			int contactMatterNameKey,
			string relationshipCategory,
			string matterType)
			: base(null, fileNumber)
		{
			RelationshipKey = relationshipKey;
			OrganisationMatterNameKey = organisationMatterNamekey;
			ContactMatterNameKey = contactMatterNameKey;
			ContactNameKey = contactNamekey;
			RelationshipCategory = relationshipCategory;
		    MatterType = matterType;
		}
	}
}
