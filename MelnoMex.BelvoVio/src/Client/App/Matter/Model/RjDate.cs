/*
 * Mutable record of one dated item: a description, a type, nullable due and completion dates, a
 * completed flag and a double sort key.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjDate {
        String _Description;
        String _Type;
        DateTime? _CompletedDate;
        DateTime? _DueDate;
        /// <summary>
        /// Completed is stored apart from CompletedDate, and setting one does not change the other,
        /// so the two can disagree.
        /// </summary>
        Boolean _Completed;
        public int ID { get; set; }
        public String Description {
            get { return this._Description; }
            set { this._Description = value; }
        }
        public String Type {
            get { return this._Type; }
            set { this._Type = value; }
        }
        /// <summary>
        /// Null when no completion date is held.
        /// </summary>
        public DateTime? CompletedDate {
            get { return this._CompletedDate; }
            set { this._CompletedDate = value; }
        }
        public DateTime? DueDate {
            get { return this._DueDate; }
            set { this._DueDate = value; }
        }
        public Boolean Completed {
            get { return this._Completed; }
            set { this._Completed = value; }
        }
        public double SortOrder { get; set; }
    }
}
