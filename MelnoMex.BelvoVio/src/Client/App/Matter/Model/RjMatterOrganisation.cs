/*
 * Extends RjOrganisation with an ID, a sequence, the role held in a matter, a reference and a sort
 * order for one organisation linked to a matter.
 */
using System;
using MelnoMex.BelvoVio.Client.App.Name.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjMatterOrganisation : RjOrganisation {
        String _MatterRole;
        String _Reference;
        public int ID { get; set; }
        public int Sequence { get; set; }
        public String MatterRole {
            get { return this._MatterRole; }
            set { this._MatterRole = value; }
        }
        public String Reference {
            get { return this._Reference; }
            set { this._Reference = value; }
        }
        /// <summary>
        /// Sequence and SortOrder are separate integers, and neither is derived from the other.
        /// </summary>
        public int SortOrder { get; set; }
    }
}
