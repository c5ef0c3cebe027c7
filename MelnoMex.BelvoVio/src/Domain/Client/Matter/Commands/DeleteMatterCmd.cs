/*
 * Command to delete one matter, identified by tenant and file number, with a bool result; the
 * parameterless constructor leaves both null.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Matter.Commands
{
    public class DeleteMatterCmd : MatterCmd<bool>
    {
        public DeleteMatterCmd() : base(null, null)
        {
        }

        public DeleteMatterCmd(string tenant, string fileNumber) : base(tenant, fileNumber)
        {
        }
    }
}
