/*
 * Event recording changes to a matter document's type, notes, roles and visibility, with a
 * LastUpdate time. It is keyed by document name through MatterDocumentEvent and implements
 * IUpdatedEvent.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterDocumentUpdated : MatterDocumentEvent, IUpdatedEvent
    {
        public string Type { get; protected set; }
        public string Notes { get; private set; }
        public string[] Roles { get; private set; }
        public DateTime LastUpdate { get; private set; }

        public MatterDocumentUpdated()
        {
            // empty for serialisation
        }

        /// <summary>
        /// Takes title before name and hands them to the base in name-then-title order; roles
        /// defaults to null.
        /// </summary>
        public MatterDocumentUpdated(string fileNumber, string userName, string title, string name, string type, string notes,
            bool isExternallyVisible, DateTime? lastUpdate, string[] roles = null)
            : base(fileNumber, userName, name, title, isExternallyVisible)
        {
            Type = type;
            Notes = notes;
            // With no time given, local time at construction is used.
            LastUpdate = lastUpdate ?? DateTime.Now;
            Roles = roles;
        }

        /// <summary>
        /// Replaces the stored time; LastUpdate's setter is private, so this is the only way to
        /// change it after construction.
        /// </summary>
        public void MarkLastUpdateAs(DateTime lastUpdate)
        {
            LastUpdate = lastUpdate;
        }
    }
}
