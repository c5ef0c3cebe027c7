/*
 * Defines a document event that derives from MatterDocumentViewed and differs only in having a
 * three-argument constructor.
 */
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterDocumentsViewed : MatterDocumentViewed
    {
        public MatterDocumentsViewed()
        {
        }

        /// <summary>
        /// The fourth base argument is fixed at false here, so callers of this constructor cannot
        /// set it.
        /// </summary>
        public MatterDocumentsViewed(string tenant, string fileNumber, string userName)
            : base(tenant, fileNumber, userName, false)
        {
        }
    }
}
