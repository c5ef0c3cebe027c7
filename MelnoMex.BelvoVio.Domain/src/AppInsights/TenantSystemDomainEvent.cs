/*
 * A tenant domain event that adds a System name string.
 */
namespace MelnoMex.BelvoVio.Domain.AppInsights
{
    public class TenantSystemDomainEvent : MelnoMex.BelvoVio.Domain.Events.TenantDomainEvent
    {
        public string System { get; set; }
    }
}
