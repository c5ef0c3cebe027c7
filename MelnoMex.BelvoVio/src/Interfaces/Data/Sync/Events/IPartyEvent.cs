/*
 * Contract for a party event that exposes only a string name key.
 */
using MelnoMex.BelvoVio.Domain.Events;
using System;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public interface IPartyEvent
    {
        String NameKey { get; }
    }
}
