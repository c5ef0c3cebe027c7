/*
 * Event for a document removed from a matter. It carries only the file number, passed to
 * MatterDomainEvent, and the document name.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterDocumentRemoved : MatterDomainEvent
    {
        public string Name { get; private set; }

        public MatterDocumentRemoved()
        {
            // empty for serialisation
        }

        public MatterDocumentRemoved(string fileNumber, string documentName) : base(fileNumber)
        {
            Name = documentName;
        }
    }
}
