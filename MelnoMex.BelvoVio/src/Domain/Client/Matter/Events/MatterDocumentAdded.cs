/*
 * Event recording a document added to a matter. It adds type, notes, roles and creation time to
 * the name, title and visibility kept by MatterDocumentEvent.
 */
using System;
using MelnoMex.BelvoVio.Interfaces.Data.Read;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterDocumentAdded : MatterDocumentEvent
    {
        public string Type { get; protected set; }
        public string Notes { get; private set; }
        public string[] Roles { get; private set; }
        public DateTime Created { get; private set; }

        /// <summary>
        /// Leaves Created at DateTime.MinValue and every other value null or false.
        /// </summary>
        public MatterDocumentAdded()
        {
        }

        /// <summary>
        /// Takes title before name, unlike the base constructor, and hands both to the base in its
        /// own name-then-title order.
        /// </summary>
        public MatterDocumentAdded(string fileNumber, string userName, string title, string name, string type, string notes,
            DateTime created, bool isExternallyVisible, string[] roles)
            : base(fileNumber, userName, name, title, isExternallyVisible)
        {
            Type = type;
            Notes = notes;
            Created = created;
            Roles = roles;
            IsExternallyVisible = isExternallyVisible;
        }
    }
}
