/*
 * Registers a slave client for a tenant and user and yields sync controls.
 */
using System;

namespace MelnoMex.BelvoVio.Domain.Sync
{
    public interface IAggSyncBrokerClient
    {
        IObservable<IAggSyncControls> RegisterSlave(string tenant, string userName, string clientId);
    }
}
