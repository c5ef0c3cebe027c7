/*
 * Links a matter's file number and category to a name through an RvNameRef made from the given
 * key. Role and the other descriptive fields are set afterwards, by SpecifyRole or by a list of
 * entity changes passed to Apply. There is no parameterless constructor, so FileNumber, Category
 * and NameRef are always set when an instance is made.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    using System;
    using System.Collections.Generic;

    using global::MelnoMex.BelvoVio.Interfaces.Data.Model;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

    public class RvNameRelationship : IRvdNameRelationship, IRvMatterRelationship
    {
        public string FileNumber { get; protected set; }
        
        public string Category { get; protected set; }
        
        public byte RelationshipRole { get; protected set; }
        
        public string Description { get; protected set; }
       
        public string LongDescription { get; protected set; }
        
        public Single? SortOrder { get; protected set; }
        
        public string Notes { get; protected set; }

        public RvNameRef NameRef { get; private set; }

        public RvNameRelationship(string fileNumber, string category, string nameKey)
        {
            FileNumber = fileNumber;
            Category = category;
            NameRef = new RvNameRef(nameKey);
        }

        /// <summary>
        /// Hands the change list to the ApplyChanges extension, which works on the interfaces this
        /// class implements.
        /// </summary>
        public void Apply(IEnumerable<EntityChange> changes)
        {
            this.ApplyChanges(changes);
        }

        /// <summary>
        /// Keeps the role's numeric value as a byte, so RelationshipRoleType values are read back
        /// by casting the byte.
        /// </summary>
        public void SpecifyRole(RelationshipRoleType role)
        {
            RelationshipRole = (byte)role;
        }
    }
}
