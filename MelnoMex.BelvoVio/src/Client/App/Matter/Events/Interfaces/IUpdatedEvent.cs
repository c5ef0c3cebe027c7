using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces
{
    /// <summary>
    /// An event that updates something already there, stamped with when that happened.
    /// </summary>
    public interface IUpdatedEvent
    {
        DateTime LastUpdate { get; }

        void MarkLastUpdateAs(DateTime lastUpdate);
    }
}
