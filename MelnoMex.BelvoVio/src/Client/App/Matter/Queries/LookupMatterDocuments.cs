/*
 * A query for a matter's documents by file number, answered with an RvDocument array. Only the
 * three-argument constructor passes a tenant and user name to UserQry; the other two pass null for
 * both.
 */
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;

namespace MelnoMex.BelvoVio.Client.App.Matter.Queries
{
    public class LookupMatterDocuments : UserQry<RvDocument[]>
    {
        public string Filenumber { get; private set; }

        public LookupMatterDocuments() :
            base(null, null)
        {
        }

        public LookupMatterDocuments(string tenant, string userName, string filenumber) : base(tenant, userName)
        {
            Filenumber = filenumber;
        }

        public LookupMatterDocuments(string filenumber) :
            base(null, null)
        {
            Filenumber = filenumber;
        }
    }
}
