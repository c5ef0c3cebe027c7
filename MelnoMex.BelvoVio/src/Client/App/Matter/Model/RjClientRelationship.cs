/*
 * Mutable holder for one client relationship: the relationship text and its short and long
 * descriptions, each behind an explicit backing field, plus an ID and a sort order.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjClientRelationship {
        String _Relationship;
        String _Description;
        String _LongDescription;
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
        /// <summary>
        /// A double rather than an int; nothing in this class sorts by it or checks its range.
        /// </summary>
        public double SortOrder { get; set; }
    }
}
