/*
 * A command base that carries only a tenant, with no user attached.
 */
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Domain.Commanding
{
    public class AnonymousCmd<T> : TenantCmd<T>
    {
        public AnonymousCmd(string tenant)
            : base(tenant)
        {
        }
    }
}
