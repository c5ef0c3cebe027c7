/*
 * Staff event carrying a changed address for a staff code; the converter deserialises the
 * interface-typed Address as RvAddress, and the parameterless constructor passes null for the
 * staff code.
 */
using System.ComponentModel.DataAnnotations;
using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class StaffAddressChanged : StaffDomainEvent
    {
        [JsonConverter(typeof(ConcreteTypeConverter<RvAddress>))]
        public IRvdAddress Address { get; private set; }

        public StaffAddressChanged() : base(null)
        {
        }

        public StaffAddressChanged(string staffCode, IRvdAddress address) : base(staffCode)
        {
            Address = address;
        }
    }
}
