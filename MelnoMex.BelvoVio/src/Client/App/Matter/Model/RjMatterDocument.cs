/*
 * Mutable record of one document on a matter: its title, name, type, originating type, who added
 * it, notes and an optional creation date.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjMatterDocument {
        String _Title;
        String _Name;
        String _Type;
        String _OriginatingType;
        String _AddedBy;
        String _Notes;
        /// <summary>
        /// Nullable, so a document with no creation date holds null instead of DateTime.MinValue.
        /// </summary>
        DateTime? _CreationDate;
        public int ID { get; set; }
        public String Title {
            get { return this._Title; }
            set { this._Title = value; }
        }
        public String Name {
            get { return this._Name; }
            set { this._Name = value; }
        }
        public String Type {
            get { return this._Type; }
            set { this._Type = value; }
        }
        public String OriginatingType {
            get { return this._OriginatingType; }
            set { this._OriginatingType = value; }
        }
        public String AddedBy {
            get { return this._AddedBy; }
            set { this._AddedBy = value; }
        }
        public String Notes {
            get { return this._Notes; }
            set { this._Notes = value; }
        }
        public DateTime? CreationDate {
            get { return this._CreationDate; }
            set { this._CreationDate = value; }
        }
        /// <summary>
        /// Auto-implemented flag that defaults to false; nothing in this class derives it from the
        /// other fields.
        /// </summary>
        public bool IsUserDocument { get; set; }
    }
}
