/*
 * Contract for an event that exposes only a string name key.
 */
using MelnoMex.BelvoVio.Domain.Events;
using System;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public interface IMatterNameAddedEvent
    {
        String NameKey { get; }
    }
}
