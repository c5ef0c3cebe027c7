using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    /// <summary>
    /// A relationship on a matter with the individuals and organisations linked to it, keyed by
    /// RelationshipKey.
    /// </summary>
    public interface IRvdMatterRelationship
        : Data.Model.IRvMatterRelationship
    {
        string FileNumber { get; }
        int RelationshipKey { get; }
        RvOrganisationRef[] OrganisationRefs { get; }
        RvIndividualRef[] IndividualRefs { get; }

        /// <summary>
        /// Number of individuals and organisations linked.
        /// </summary>
        int PartyCount();
        void Apply(IEnumerable<EntityChange> changes);
        void SpecifyRole(RelationshipRoleType role);
    }
}
