/*
 * Contract for an identifiable address that is split into name, floor, number, street, suburb,
 * state, postcode and type strings, all of them get-only.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Model
{
    public interface IRvdAddress
        : BelvoVio.Client.IIdentifiable<String>, Data.Model.IRvAddress
    {
        String Name { get; }
        String Floor { get; }
        String Number { get; }
        String Street { get; }
        String Suburb { get; }
        String State { get; }
        String Postcode { get; }
        String Type { get; }

        void Update(String address);

        /// <summary>
        /// Overload that takes another address object beside the single-string form; the compiler
        /// picks one by the argument's static type.
        /// </summary>
        void Update(Data.Model.IRvAddress address);
    }
}
