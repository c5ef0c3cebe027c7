/*
 * Mutable record of one message on a matter: its date, subject and comment text, a pending flag,
 * who entered it and its source.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjMatterMessage {
        /// <summary>
        /// Non-nullable, so an unset Date reads as DateTime.MinValue.
        /// </summary>
        DateTime _Date;
        String _Subject;
        String _Comment;
        public int ID { get; set; }
        public DateTime Date {
            get { return this._Date; }
            set { this._Date = value; }
        }
        public String Subject {
            get { return this._Subject; }
            set { this._Subject = value; }
        }
        public String Comment {
            get { return this._Comment; }
            set { this._Comment = value; }
        }
        public bool IsPending { get; set; }
        public String EnteredBy { get; set; }
        public String Source { get; set; }
    }
}
