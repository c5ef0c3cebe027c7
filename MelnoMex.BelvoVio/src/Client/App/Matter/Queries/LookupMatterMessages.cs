/*
 * A query for a matter's messages by file number, answered with an RvMessage array. The
 * file-number-only and parameterless constructors pass null tenant and user name to the base
 * query.
 */
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Matter.Read;

namespace MelnoMex.BelvoVio.Client.App.Matter.Queries
{
    public class LookupMatterMessages : UserQry<RvMessage[]>
    {
        public string Filenumber { get; private set; }

        public LookupMatterMessages() : base(null, null)
        {
        }

        public LookupMatterMessages(string tenant, string userName, string filenumber): base(tenant,userName)
        {
            Filenumber = filenumber;
        }

        public LookupMatterMessages(string filenumber) :
            base(null, null)
        {
            Filenumber = filenumber;
        }
    }
}
