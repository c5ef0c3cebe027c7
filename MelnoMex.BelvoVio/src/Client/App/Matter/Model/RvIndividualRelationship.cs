/*
 * Links one individual, by name key, to a matter file number, with a category, a type and a role
 * byte; GetId returns that name key. The other members change only through Apply, which passes
 * entity changes to an ApplyChanges extension method.
 */
using System.Collections.Generic;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RvIndividualRelationship : IRvdIndividualRelationship {
        public RvIndividualRelationship(string fileNumber, string category, string individualType, string nameKey) {
            FileNumber = fileNumber;
            Category = category;
            Type = individualType;
            IndividualRef = new RvIndividualRef(nameKey);
        }

        /// <summary>
        /// Leaves IndividualRef null, so GetId throws until a reference is set.
        /// </summary>
        public RvIndividualRelationship() {
        }

        public string FileNumber { get; private set; }
        public string Category { get; private set; }
        public string Type { get; private set; }
        public byte RelationshipRole { get; internal set; }
        public string Description { get; private set; }
        public string LongDescription { get; private set; }
        public float? SortOrder { get; private set; }
        public string Notes { get; private set; }
        public RvIndividualRef IndividualRef { get; private set; }

        public void Apply(IEnumerable<EntityChange> changes) {
            this.ApplyChanges(changes);
        }

        /// <summary>
        /// Stores the enum role as its byte value in RelationshipRole.
        /// </summary>
        public void SpecifyRole(RelationshipRoleType role) {
            RelationshipRole = (byte) role;
        }

        public string GetId() {
            return IndividualRef.NameKey;
        }
    }
}
