/*
 * Pairs a matter type's description with an optional state, which defaults to null when omitted.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvMatterType : IRvdMatterType, IRvMatterType
    {
        public string Description { get; set; }

        public string State { get; set; }

        public RvMatterType() { }
        public RvMatterType(string description, string state = null)
        {
            Description = description;
            State = state;
        }
    }
}
