/*
 * Staff event carrying a changed phone number for a staff code; the alias pins IRvdPhoneNumber to
 * the matter client model, and the converter deserialises it as RvPhoneNumber.
 */
using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using Newtonsoft.Json;
using IRvdPhoneNumber = MelnoMex.BelvoVio.Client.App.Matter.Model.IRvdPhoneNumber;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class StaffPhoneNumberChanged : StaffDomainEvent
    {
        [JsonConverter(typeof(ConcreteTypeConverter<RvPhoneNumber>))]
        public IRvdPhoneNumber Phone { get; private set; }

        public StaffPhoneNumberChanged() : base(null)
        {
        }

        public StaffPhoneNumberChanged(string staffCode, IRvdPhoneNumber phone) : base(staffCode)
        {
            Phone = phone;
        }
    }
}
