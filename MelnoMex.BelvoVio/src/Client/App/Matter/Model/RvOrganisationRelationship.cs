/*
 * Ties a matter's file number and category to an organisation through an RvOrganisationRef. Role
 * and the other descriptive fields are set by SpecifyRole or by entity changes passed to Apply.
 * The name key given to the constructor is stored as the reference's CompanyNameOrNameKey, and
 * GetId returns that value.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    using System;
    using System.Collections.Generic;

    using global::MelnoMex.BelvoVio.Interfaces.Data.Model;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

    public class RvOrganisationRelationship : IRvdOrganisationRelationship, IRvMatterRelationship
    {
        public string FileNumber { get; protected set; }

        public string Category { get; protected set; }

        public byte RelationshipRole { get; protected set; }

        public string Description { get; protected set; }

        public string LongDescription { get; protected set; }

        public Single? SortOrder { get; protected set; }

        public string Notes { get; protected set; }

        public RvOrganisationRef OrganisationRef { get; protected set; }

        /// <summary>
        /// The parameterless constructor leaves OrganisationRef null, so GetId throws until one is
        /// assigned.
        /// </summary>
        public RvOrganisationRelationship() { }

        public RvOrganisationRelationship(string fileNumber, string category, string nameKey)
        {
            FileNumber = fileNumber;
            Category = category;
            // The key goes into CompanyNameOrNameKey, not the inherited NameKey. With "N1", GetId
            // returns "N1" while OrganisationRef.NameKey stays null.
            OrganisationRef = new RvOrganisationRef(nameKey);
        }

        /// <summary>
        /// Passes the changes to the ApplyChanges extension, as the name relationship does.
        /// </summary>
        public void Apply(IEnumerable<EntityChange> changes)
        {
            this.ApplyChanges(changes);
        }

        /// <summary>
        /// The role is stored as its numeric byte value.
        /// </summary>
        public void SpecifyRole(RelationshipRoleType role)
        {
            RelationshipRole = (byte)role;
        }

        public string GetId()
        {
            return OrganisationRef.CompanyNameOrNameKey;
        }
    }
}
