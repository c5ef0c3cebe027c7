/*
 * Contract that adds get-only description and state strings to a matter type model.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdMatterType
        : MelnoMex.BelvoVio.Interfaces.Data.Model.IRvMatterType
    {
        String Description { get;  }

        String State { get; }
    }
}
