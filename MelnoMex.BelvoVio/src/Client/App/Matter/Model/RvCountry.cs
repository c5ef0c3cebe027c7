/*
 * Country name with an optional code; the parameterless constructor leaves both null, and the
 * private setters block later changes from outside.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvCountry : IRvdCountry, IRvCountry
    {
        public string Country { get; private set; }
        public string CountryCode { get; private set; }
        public RvCountry() { }
        public RvCountry(string country, string code = null)
        {
            Country = country;
            CountryCode = code;
        }
    }
}
