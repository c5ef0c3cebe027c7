/*
 * Mutable holder for one email entry with a type, an address and a sequence; RvEmail.ApplyResult
 * copies its Email and Type but not Sequence or ID.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjEmailAddress {
        String _Type;
        String _Email;
        int _Sequence;
        public int ID { get; set; }
        public String Type {
            get { return this._Type; }
            set { this._Type = value; }
        }
        public String Email {
            get { return this._Email; }
            set { this._Email = value; }
        }
        public int Sequence {
            get { return this._Sequence; }
            set { this._Sequence = value; }
        }
    }
}
