/*
 * Contract that adds get-only country name and country code strings to a country model.
 */
using System;
using System.ComponentModel.DataAnnotations;

using MelnoMex.BelvoVio.Client;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdCountry 
        : Data.Model.IRvCountry
    {
        String Country { get; }
        String CountryCode { get; }
    }
}
