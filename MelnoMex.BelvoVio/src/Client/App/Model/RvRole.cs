/*
 * A role with a description and an external flag, which firms, users and staff each hold.
 */
using System.ComponentModel.DataAnnotations;
using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Client.App.Model
{
    [MetadataType(typeof(IRvStaffRole))]
    public class RvRole : IRvStaffRole, IRvRoleAttribute
    {
        public bool IsExternal { get; private set; }

        public string Description { get; set; }

        public RvRole()
        {
        }

        public RvRole(string description, bool isExternal = false)
        {
            // Both the constructor and later updates go through Update, so Description and
            // IsExternal are always set together.
            Update(description, isExternal);
        }

        public void Update(string name, bool isExternal)
        {
            Description = name;
            IsExternal = isExternal;
        }
    }
}
