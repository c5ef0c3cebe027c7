/*
 * Keeps every document of one matter in a dictionary keyed by document name and routes each
 * document event to the matching entry. Added, updated and security-rule events go through
 * GetOrCreateDocument, so an event for an unseen name creates the document rather than failing.
 * Only a removal of an unknown name throws. ApplyChange picks the handler by runtime event type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using MelnoMex.BelvoVio.Domain.Events;


namespace MelnoMex.BelvoVio.Client.App.Matter.Read
{
    public class RvDocuments : RvAggregateRoot
    {
        public string FileNumber { get; private set; }

        /// <summary>
        /// Keys are document names compared with the default string comparer, so names differing
        /// only in case are separate entries, and a null name throws.
        /// </summary>
        public IDictionary<string, RvDocument> Documents { get; set; }

        public RvDocuments()
        {
            Documents = new Dictionary<string, RvDocument>();
        }

        public RvDocuments(string fileNumber)
        {
            FileNumber = fileNumber;
            Documents = new Dictionary<string, RvDocument>();
        }

        /// <summary>
        /// A new document takes this aggregate's FileNumber, which is null when the parameterless
        /// constructor was used.
        /// </summary>
        public RvDocument GetOrCreateDocument(string name)
        {
            if (Documents.ContainsKey(name))
            {
                return Documents[name];
            }
            RvDocument doc = new RvDocument(FileNumber, name);
            Documents.Add(name, doc);
            return doc;
        }

        /// <summary>
        /// A document with no roles is visible to every role; otherwise only listed roles see it.
        /// The query is lazy, so it reflects the dictionary's state when enumerated, not when
        /// called.
        /// </summary>
        public IEnumerable<string> GetDocumentAccessForRole(string role)
        {
            return Documents.Where(d => d.Value.Roles.Length == 0 || d.Value.Roles.Contains(role)).Select(d => d.Key);
        }

        /// <summary>
        /// Throws NotSupportedException for an unknown name, so a removal event for a document
        /// never added stops the replay.
        /// </summary>
        public void RemoveDocument(string name)
        {
            if (!Documents.ContainsKey(name))
            {
                throw new NotSupportedException("Cannot remove a document that doesnt exist");
            }
            Documents.Remove(name);
        }

        public void Apply(MatterDocumentAdded @event)
        {
            GetOrCreateDocument(@event.Name).Apply(@event);
        }

        public void Apply(MatterDocumentUpdated @event)
        {
            GetOrCreateDocument(@event.Name).Apply(@event);
        }

        public void Apply(MatterDocumentRemoved @event)
        {
            RemoveDocument(@event.Name);
        }

        public void Apply(DocumentSecurityRuleAdded @event)
        {
            GetOrCreateDocument(@event.Name).Apply(@event);
        }

        public void Apply(DocumentSecurityRuleRemoved @event)
        {
            GetOrCreateDocument(@event.Name).Apply(@event);
        }

        /// <summary>
        /// Tests the event against each known type in turn and dispatches to the first match; any
        /// other event type is ignored without error.
        /// </summary>
        public override void ApplyChange(ITenantDomainEvent @event)
        {
            MatterDocumentAdded matterDocumentAdded;
            if ((matterDocumentAdded = @event as MatterDocumentAdded) != null)
            {
                Apply(matterDocumentAdded);
                return;
            }
            MatterDocumentUpdated matterDocumentUpdated;
            if ((matterDocumentUpdated = @event as MatterDocumentUpdated) != null)
            {
                Apply(matterDocumentUpdated);
                return;
            }
            MatterDocumentRemoved matterDocumentRemoved;
            if ((matterDocumentRemoved = @event as MatterDocumentRemoved) != null)
            {
                Apply(matterDocumentRemoved);
                return;
            }
            DocumentSecurityRuleAdded securityRuleAdded;
            if ((securityRuleAdded = @event as DocumentSecurityRuleAdded) != null)
            {
                Apply(securityRuleAdded);
                return;
            }
            DocumentSecurityRuleRemoved securityRuleRemoved;
            if ((securityRuleRemoved = @event as DocumentSecurityRuleRemoved) != null)
            {
                Apply(securityRuleRemoved);
                return;
            }
        }
    }
}
