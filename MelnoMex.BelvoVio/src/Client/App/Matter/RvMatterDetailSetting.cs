/*
 * An immutable setting that says whether a detail type is hidden for a category, matter type and
 * role.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Domain.Client.Matter.Model;
using MelnoMex.BelvoVio.Domain.Data;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter
{
    public class RvMatterDetailSetting
    {
        /// <summary>
        /// The parameter order differs from the property order: detailType comes second and
        /// matterType third, so positional calls must follow this signature.
        /// </summary>
        public RvMatterDetailSetting(string category, int detailType, string matterType, bool hidden, string role)
        {
            Category = category;
            DetailType = detailType;
            MatterType = matterType;
            Hidden = hidden;
            Role = role;
        }

        public string Category { get; private set; }

        public string MatterType { get; private set; }

        public int DetailType { get; private set; }

        public bool Hidden { get; private set; }

        public string Role { get; private set; }
    }
}
