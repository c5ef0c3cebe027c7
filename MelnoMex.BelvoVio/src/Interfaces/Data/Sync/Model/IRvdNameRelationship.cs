/*
 * Contract for a matter relationship row with a file number, category, Byte role, descriptions,
 * notes and sort order.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdNameRelationship
        : Data.Model.IRvMatterRelationship
    {
        string FileNumber { get; }
        String Category { get; }

        Byte RelationshipRole { get; }

        String Description { get; }
        String LongDescription { get; }
        Single? SortOrder { get; }
        String Notes { get; }

        /// <summary>
        /// Takes a sequence of entity changes; SpecifyRole below takes a RelationshipRoleType,
        /// whose values all fit in a Byte.
        /// </summary>
        void Apply(IEnumerable<EntityChange> changes);

        void SpecifyRole(RelationshipRoleType role);
    }
}
