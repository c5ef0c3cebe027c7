/*
 * Publisher-side sync controls: observers for events to sync and for sync state, plus a stream of
 * confirmed event ids.
 */
using System;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Domain.Sync;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public interface IAggPublishControls : IDisposable
    {
        IObserver<ITenantDomainEvent> ToSync();
        IObserver<SyncState> SyncStatus();
        IObservable<Guid> Confirmation();
    }
}
