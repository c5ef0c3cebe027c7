/*
 * Mutable holder for one phone entry: a type, a number and a sequence, each behind a backing
 * field, plus an auto-implemented ID; the number's format is not checked.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjPhoneNumber {
        String _Type;
        String _Number;
        int _Sequence;
        public int ID { get; set; }
        public String Type {
            get { return this._Type; }
            set { this._Type = value; }
        }
        public String Number {
            get { return this._Number; }
            set { this._Number = value; }
        }
        public int Sequence {
            get { return this._Sequence; }
            set { this._Sequence = value; }
        }
    }
}
