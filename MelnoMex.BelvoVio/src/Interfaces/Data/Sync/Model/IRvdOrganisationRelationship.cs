/*
 * Contract for a matter relationship row that carries an RvOrganisationRef as well as a file
 * number, category, Byte role, descriptions, notes and sort order.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdOrganisationRelationship
        : Data.Model.IRvMatterRelationship
    {
        string FileNumber { get; }
        String Category { get; }
        Byte RelationshipRole { get; }

        String Description { get; }
        String LongDescription { get; }
        Single? SortOrder { get; }
        String Notes { get; }

        RvOrganisationRef OrganisationRef { get; }

        /// <summary>
        /// Takes a sequence of entity changes; SpecifyRole takes a RelationshipRoleType, whose
        /// values 0 to 9 fit the Byte role.
        /// </summary>
        void Apply(IEnumerable<EntityChange> changes);

        void SpecifyRole(RelationshipRoleType role);
    }
}
