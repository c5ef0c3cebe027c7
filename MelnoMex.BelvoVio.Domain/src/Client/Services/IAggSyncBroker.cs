/*
 * A broker that adds master registration, which yields publish controls, to the slave registration
 * it inherits.
 */
using System;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Domain.Sync;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public interface IAggSyncBroker : IAggSyncBrokerClient
    {
        IObservable<IAggPublishControls>RegisterMaster(string clientId, string tenant, string userName);
    }
}
