/*
 * Address view model keyed by its Type. GetId returns Type, and
 * RvIndividual.GetOrCreateAddressesById uses it to find an entry or add one. Setters are private,
 * so values change only through the constructor and the two Update overloads.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RvAddress : IRvdAddress, IRvAddress {
        /// <summary>
        /// A bare address string goes into Street, and the other parts stay null.
        /// </summary>
        public RvAddress(string type, string address = null) {
            this.Type = type;
            Street = address;
        }
        public string Name { get; private set; }
        public string Floor { get; private set; }
        public string Number { get; private set; }
        public string Street { get; private set; }
        public string Suburb { get; private set; }
        public string State { get; private set; }
        public string Postcode { get; private set; }
        public string Type { get; private set; }
        public void Update(string address) {
            Street = address;
        }

        /// <summary>
        /// Copies every part except Type from the given address, so the lookup key is kept; a null
        /// argument throws.
        /// </summary>
        public void Update(IRvAddress address) {
            Name = address.Name;
            Floor = address.Floor;
            Number = address.Number;
            Street = address.Street;
            Suburb = address.Suburb;
            State = address.State;
            Postcode = address.Postcode;
        }

        public string GetId() {
            return Type;
        }
    }
}
