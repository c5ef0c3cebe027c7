/*
 * Base event for a matter document, keyed by its Name, so consumers of IKeyedEvent identify the
 * document by name. Every constructor passes null as the base's first argument and the file number
 * as its second.
 */
using MelnoMex.BelvoVio.Client;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterDocumentEvent : MatterUserDomainEvent, IKeyedEvent
    {
        public string Key
        {
            get { return Name; }
        }
        public string Name { get; private set; }
        public string Title { get; protected set; }
        public bool IsExternallyVisible { get; protected set; }

        /// <summary>
        /// All base arguments are null, and Name, Title and IsExternallyVisible keep their
        /// defaults.
        /// </summary>
        public MatterDocumentEvent()
            : base(null, null, null)
        {
            // empty for serialisation
        }

        /// <summary>
        /// This form passes no user name and leaves IsExternallyVisible false.
        /// </summary>
        public MatterDocumentEvent(string filenumber, string name, string title)
            : base(null, filenumber, null)
        {
            Title = title;
            Name = name;
        }

        /// <summary>
        /// Name comes before title here; derived events that take title first pass them in this
        /// order.
        /// </summary>
        public MatterDocumentEvent(string fileNumber, string userName, string name, string title, bool isExternallyVisible)
            : base(null, fileNumber, userName)
        {
            Name = name;
            Title = title;
            IsExternallyVisible = isExternallyVisible;
        }
    }
}
