using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    /// <summary>
    /// A user looked at a matter's documents (or one of them); IsExternal says whether the viewer
    /// was an external user.
    /// </summary>
    public class MatterDocumentViewed : MatterUserDomainEvent
    {
        public bool IsExternal { get; private set; }

        public MatterDocumentViewed()
        {
        }

        public MatterDocumentViewed(string tenant, string fileNumber, string userName, bool isExternal)
            : base(tenant, fileNumber, userName)
        {
            IsExternal = isExternal;
        }
    }
}
