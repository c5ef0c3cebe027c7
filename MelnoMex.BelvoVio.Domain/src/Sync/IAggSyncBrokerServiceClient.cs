/*
 * Service-side sync client. Besides the inherited controls, it takes client ids for slave
 * registration, per-client event streams and unregistering, and adds Sync, Forget and Confirm
 * forms with plain array and required arguments.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Sync
{
    public interface IAggSyncBrokerServiceClient : IAggSyncControls, IDisposable
    {
        void RegisterAsSlave(string clientId);

        void Sync(string[] aggIds, AggregateType type, MatterSyncLevel level, Guid? lastEventId);

        IObservable<ITenantDomainEvent> ToSync(string clientId);

        void Unregister(string clientId);

        void Forget(AggregateType type, string[] aggIds);

        void Confirm(Guid[] eventIds);
    }
}
