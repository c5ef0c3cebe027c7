/*
 * Command carrying a tenant and an RvMatter as NewStatus, with a string result. It derives from
 * TenantCmd rather than MatterCmd, so it has no FileNumber of its own.
 */
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Commands
{
    public class ReadMatterCmd : TenantCmd<string>
    {
        public RvMatter NewStatus { get; private set; }

        public ReadMatterCmd() : base(null)
        {
        }

        public ReadMatterCmd(string tenant, RvMatter updated) : base(tenant)
        {
            NewStatus = updated;
        }
    }
}
