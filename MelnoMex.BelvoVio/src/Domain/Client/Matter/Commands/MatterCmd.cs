/*
 * Base for commands about one matter: it adds a file number, set only in the constructor, to the
 * tenant held by TenantCmd.
 */
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Commands
{
    public class MatterCmd<T> : TenantCmd<T>
    {
        public string FileNumber { get; private set; }

        public MatterCmd(string tenant, string fileNumber) : base(tenant)
        {
            FileNumber = fileNumber;
        }
    }
}
