/*
 * A plain holder that pairs an RvMatter with an RvParty.
 */
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Client.App.Matter.Queries
{
    public class MatterDetails
    {
        public Model.RvMatter Matter { get; set; }

        public Model.RvParty MatterParties { get; set; }

        public MatterDetails()
        {
        }
    }
}
