/*
 * Tenant event pairing a matter type with a relationship category. The only constructor requires
 * the tenant and both values, though the public setters allow later changes.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class ValidMatterTypeRelationshipUpdatedEvent : TenantDomainEvent
	{
        public ValidMatterTypeRelationshipUpdatedEvent(string tenant, string matterType, string relationshipCategory) : base(tenant)
		{
		    MatterType = matterType;
		    RelationshipCategory = relationshipCategory;
		}

	    public string MatterType { get; set; }

	    public string RelationshipCategory { get; set; }
	}
}
