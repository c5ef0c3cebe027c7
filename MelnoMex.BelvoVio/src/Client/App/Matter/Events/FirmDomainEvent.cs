/*
 * Base for tenant-scoped events whose second constructor assigns the tenant directly.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class FirmDomainEvent : TenantDomainEvent
	{
		public FirmDomainEvent()
		{}

		public FirmDomainEvent(string tenant)
		{
			Tenant = tenant;
		}

	}
}
