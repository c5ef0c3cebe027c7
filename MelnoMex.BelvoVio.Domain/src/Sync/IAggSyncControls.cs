/*
 * Per-client sync controls: observe sync state and events to sync, request a sync of aggregates at
 * a given level, optionally after an event id, forget aggregates, and confirm events.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Sync
{
    public interface IAggSyncControls : IDisposable
    {
        IObservable<SyncState> SyncStatus();

        IObservable<ITenantDomainEvent> ToSync();

        void Sync(string[] aggIds, AggregateType type, MatterSyncLevel level, Guid? lastEventId = null);

        void Forget(AggregateType type, params string[] aggIds);

        void Confirm(params Guid[] eventIds);
    }
}
