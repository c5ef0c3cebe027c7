/*
 * Defines the relationship role numbers and a contract for a relationship row with a category,
 * type, descriptions, notes, sort order and a Byte role.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public enum RelationshipRoleType
    {
        General=0,
        Client,
        OtherSide,
        /// <summary>
        /// Staff jumps to 8, so WebUser becomes 9 and values 3 to 7 have no name; every value fits
        /// the Byte role.
        /// </summary>
        Staff=8,
        WebUser
    }


    public interface IRvdIndividualRelationship
    {
        string FileNumber { get; }
        String Category { get; }
        String Type { get; }

        Byte RelationshipRole { get; }

        String Description { get; }
        String LongDescription { get; }
        Single? SortOrder { get; }
        String Notes { get; }

        void Apply(IEnumerable<EntityChange> changes);

        void SpecifyRole(RelationshipRoleType role);
    }
}
