/*
 * Extends RjIndividual with the matter-specific data for one person: the role held in the matter,
 * a reference, a relationship description and an integer sort order.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Name.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjMatterIndividual : RjIndividual {
        String _MatterRole;
        String _Reference;
        String _RelationshipDescription;

        /// <summary>
        /// An int here, while RjMatterRelationship and RjClientRelationship use a double for
        /// SortOrder.
        /// </summary>
        public int SortOrder { get; set; }
        public String MatterRole {
            get { return this._MatterRole; }
            set { this._MatterRole = value; }
        }
        public String Reference {
            get { return this._Reference; }
            set { this._Reference = value; }
        }
        public String RelationshipDescription {
            get { return this._RelationshipDescription; }
            set { this._RelationshipDescription = value; }
        }
    }
}
