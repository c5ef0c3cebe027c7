/*
 * An event source that says whether it serves a tenant and whether it is the default source, and
 * streams that tenant's events.
 */
using System;
using System.Reactive;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsIntegrationSource
    {
        bool ProvidesEventsFor(string tenant);
        bool IsDefaultSource();

        IObservable<MelnoMex.BelvoVio.Domain.Events.ITenantDomainEvent> GetEvents(string tenant);
    }
}
