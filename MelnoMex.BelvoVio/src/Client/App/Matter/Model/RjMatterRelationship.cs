/*
 * Groups the people and organisations that share one relationship to a matter: the relationship
 * text, short and long descriptions, a reference and a double sort order, with lists of
 * RjMatterIndividual and RjMatterOrganisation.
 */
using System;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjMatterRelationship {
        String _Relationship;
        String _Description;
        String _LongDescription;
        String _Reference;
        public int ID { get; set; }
        public String Relationship {
            get { return this._Relationship; }
            set { this._Relationship = value; }
        }
        public String Description {
            get { return this._Description; }
            set { this._Description = value; }
        }
        public String LongDescription {
            get { return this._LongDescription; }
            set { this._LongDescription = value; }
        }
        public double SortOrder { get; set; }
        public String Reference {
            get { return this._Reference; }
            set { this._Reference = value; }
        }
        /// <summary>
        /// Both lists stay null until assigned, so a relationship with no members can hold either
        /// null or an empty list, and callers should handle both.
        /// </summary>
        public List<RjMatterIndividual> Individuals { get; set; }
        public List<RjMatterOrganisation> Organisations { get; set; }
    }
}
