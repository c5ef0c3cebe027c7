using System;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    /// <summary>
    /// Synchronised matter properties; FIRB may be null when not known.
    /// </summary>
    public interface IRvdMatterProperty
        : Domain.Shared.Model.IRvMatterProperty
    {
        int Id { get; }
    }
}
