/*
 * Plain mutable holder for one address entry: a type, the address text, a country and a sequence
 * number, each kept in a private backing field behind a get/set property, with an auto-implemented
 * ID.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RjAddress {
        String _Type;
        String _Address;
        String _Country;
        int _Sequence;
        public int ID { get; set; }
        public String Type {
            get { return this._Type; }
            set { this._Type = value; }
        }
        public String Address {
            get { return this._Address; }
            set { this._Address = value; }
        }
        public String Country {
            get { return this._Country; }
            set { this._Country = value; }
        }
        public int Sequence {
            get { return this._Sequence; }
            set { this._Sequence = value; }
        }
    }
}
