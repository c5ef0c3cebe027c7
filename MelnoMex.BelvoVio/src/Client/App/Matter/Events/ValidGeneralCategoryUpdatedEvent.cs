/*
 * Tenant event carrying an updated general category's description and its sequence, held as a
 * string. With no parameterless constructor, callers must supply all three values.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class ValidGeneralCategoryUpdatedEvent : TenantDomainEvent
	{
	    public string Description { get; set; }

	    public string Sequence { get; set; }

        public ValidGeneralCategoryUpdatedEvent(string tenant, string description, string sequence) : base(tenant)
        {
            Description = description;
            Sequence = sequence;
        }
	}
}
