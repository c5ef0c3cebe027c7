/*
 * Holds the read-side state of one matter document and updates it from a query row or from
 * document events. Roles is the document's security list. Added and removed security-rule events
 * keep it duplicate-free, and an empty list is treated by RvDocuments as open to every role.
 */
using System;
using System.ComponentModel.DataAnnotations;
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using System.Linq;

namespace MelnoMex.BelvoVio.Client.App.Matter.Read
{
    [MetadataType(typeof(IRvDocument))]
    public class RvDocument
    {
 
        public string FileNumber { get; private set; }
        
        public string EnteredBy { get; private set; }

        public string Title { get; private set; }

        public string Name { get; private set; }
        
        public string Type { get; private set; }

        /// <summary>
        /// Starts empty with the two-argument constructor but is null after the parameterless one,
        /// which is why both rule handlers substitute an empty array.
        /// </summary>
        public string[] Roles { get; private set; }

        public DateTime? CreationDate { get; private set; }

        public DateTime? LastUpdate { get; private set; }

        public bool? CanBeUsedExternally { get; private set; }

        public Guid? UserEnteredBy { get; private set; }

        public string Notes { get; private set; }

        public RvDocument() { } 
   
        public RvDocument(string fileNumber, string name)
        {
            FileNumber = fileNumber;
            Name = name;
            Roles = new string[0];
        }

        /// <summary>
        /// Copies fields from a query row; Roles, CanBeUsedExternally, LastUpdate and UserEnteredBy
        /// are left as they were.
        /// </summary>
        public void ApplyResult(Model.RjMatterDocument result)
        {
            EnteredBy = result.AddedBy;
            Title = result.Title;
            Name = result.Name;
            Notes = result.Notes;
            CreationDate = result.CreationDate;
            Type = result.Type;
        }

        /// <summary>
        /// Sets both CreationDate and LastUpdate from the same event timestamp.
        /// </summary>
        public void Apply(MatterDocumentAdded @event)
        {
                FileNumber = @event.FileNumber;
                UserEnteredBy = UserEnteredBy;
                EnteredBy = @event.UserName;
                CanBeUsedExternally = @event.IsExternallyVisible;
                Title = @event.Title;
                Name = @event.Name;
                Type = @event.Type;
                CreationDate = @event.Timestamp;
                LastUpdate = @event.Timestamp;
                Notes = @event.Notes;
        }

        /// <summary>
        /// Refreshes LastUpdate but keeps the existing CreationDate.
        /// </summary>
        public void Apply(MatterDocumentUpdated @event)
        {
            FileNumber = @event.FileNumber;
            UserEnteredBy = UserEnteredBy;
            EnteredBy = @event.UserName;
            CanBeUsedExternally = @event.IsExternallyVisible;
            Title = @event.Title;
            Name = @event.Name;
            Type = @event.Type;
            LastUpdate = @event.LastUpdate;
            Notes = @event.Notes;
        }

        public void Apply(DocumentSecurityRuleAdded @event)
        {
            // Drops any copy of the role, then appends it, so the list never holds duplicates and
            // re-adding a role moves it to the end. For example, [A,B] plus A gives [B,A].
            Roles = (Roles ?? new string[0]).Where(r => r != @event.Role).Concat(new [] { @event.Role }).ToArray();
        }

        public void Apply(DocumentSecurityRuleRemoved @event)
        {
            // Removes every occurrence; removing an absent role leaves the list unchanged.
            Roles = (Roles ?? new string[0]).Where(r => r != @event.Role).ToArray();
        }
    }
}
