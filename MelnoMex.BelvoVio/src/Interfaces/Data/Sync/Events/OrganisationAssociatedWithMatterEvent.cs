/*
 * Base event for an organisation's link to a matter, carrying company name, categories, keys and
 * matter type. Constructors with fewer arguments chain down to the six-argument one, which stores
 * the same value as both CompanyName and NameKey; only the seven-argument form keeps them
 * separate.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class OrganisationAssociatedWithMatterEvent : MatterDomainEvent, IMatterNameAddedEvent,IFilterByMatterTypeEvent
    {
        
        public string CompanyName { get; protected set; }
        public string RelationshipCategory { get; private set; }
		public string OrganisationCategory { get; private set; }
        public string MatterTitle { get; private set; }
        public string NameKey { get; private set; }
        public string Type { get; private set; }
        public string Reference { get; protected set; }
        public int RelationshipKey { get; protected set; }
        public int MatterNameKey { get; protected set; }
        public float SortOrder { get; private set; }
        public string MatterType { get; private set; }

        public OrganisationAssociatedWithMatterEvent() { }

        /// <summary>
        /// Keeps company name and name key apart; FileNumber is reassigned after the base has
        /// already set it.
        /// </summary>
        public OrganisationAssociatedWithMatterEvent(string tenant, string fileNumber, string relationshipCategory, string organisationCategory, string companyName, string nameKey, string matterTitle = null)
            : base(tenant, fileNumber)
        {
            FileNumber = fileNumber;
            RelationshipCategory = relationshipCategory;
			OrganisationCategory = organisationCategory;
            CompanyName = companyName;
            MatterTitle = matterTitle;
            NameKey = nameKey;
        }

        /// <summary>
        /// A six-argument call also fits the seven-argument constructor, but C# picks this one
        /// because it needs no default value; adding or removing optional parameters can change
        /// which constructor runs.
        /// </summary>
        public OrganisationAssociatedWithMatterEvent(string tenant, string fileNumber, string relationshipCategory, string organisationCategory, string companyNameOrnameKey, string matterTitle = null)
            : base(tenant, fileNumber)
        {
            FileNumber = fileNumber;
            RelationshipCategory = relationshipCategory;
			OrganisationCategory = organisationCategory;
            CompanyName = companyNameOrnameKey;
            MatterTitle = matterTitle;
            NameKey = companyNameOrnameKey;
        }

        /// <summary>
        /// Example: ("F1", "Client", "Org1") gives CompanyName and NameKey both "Org1", with tenant
        /// and OrganisationCategory null.
        /// </summary>
        public OrganisationAssociatedWithMatterEvent(string fileNumber, string relationshipCategory, string companyNameOrNameKey, string matterTitle = null)
            : this(null, fileNumber, relationshipCategory,null, companyNameOrNameKey, matterTitle)
        {
        }

        /// <summary>
        /// Passes the name key as company name too, leaves OrganisationCategory null, and is the
        /// only constructor that sets Type, SortOrder and MatterType.
        /// </summary>
        public OrganisationAssociatedWithMatterEvent(string fileNumber, string category, string type, string nameKey, int relationshipKey, int matterNameKey, string reference, string matterTitle, float sortOrder, string matterType)
            : this(null, fileNumber, category,null, nameKey, matterTitle)
        {
            SortOrder = sortOrder;
            Type = type;
            RelationshipKey = relationshipKey;
            MatterNameKey = matterNameKey;
            Reference = reference;
            MatterType = matterType;
        }

    }
}
