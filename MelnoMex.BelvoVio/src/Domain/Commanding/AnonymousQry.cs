/*
 * A query base that carries only a tenant, with no user attached.
 */
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Domain.Commanding
{
    public class AnonymousQry<T> : TenantQry<T>
    {
        public AnonymousQry(string tenant)
            : base(tenant)
        {
        }
    }
}
