/*
 * A query for one matter's details by file number, answered with an RjMatter. Both the
 * parameterless and the file-number-only constructors pass a null tenant and user name to UserQry.
 */
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Client.App.Matter.Queries
{
    public class LookupMatterDetails : UserQry<Model.RjMatter>
    {
        public string Filenumber { get; private set; }

        public LookupMatterDetails()
            : base(null, null)
        {
        }

        public LookupMatterDetails(string tenant, string userName, string filenumber)
            : base(tenant, userName)
        {
            Filenumber = filenumber;
        }

        public LookupMatterDetails(string filenumber)
            : base(null, null)
        {
            Filenumber = filenumber;
        }
    }
}
