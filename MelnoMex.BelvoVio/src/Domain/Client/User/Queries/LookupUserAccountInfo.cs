/*
 * Asks for the account information of the named user within a tenant, answered as
 * RvUserAccountInfo.
 */
using MelnoMex.BelvoVio.Client.App.User.Model;
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Domain.Client.User.Queries
{
    public class LookupUserAccountInfo : UserQry<RvUserAccountInfo>
    {
        public LookupUserAccountInfo()
            : base(null, null)
        {
        }

        public LookupUserAccountInfo(string tenant, string userName)
            : base(tenant, userName)
        {
        }
    }
}
