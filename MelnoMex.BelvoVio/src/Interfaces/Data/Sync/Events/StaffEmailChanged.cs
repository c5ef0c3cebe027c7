/*
 * Staff event carrying a changed email for a staff code; Email is a public field, which Json.NET
 * serialises by default, and its converter deserialises it as RvEmail.
 */
using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class StaffEmailChanged : StaffDomainEvent
    {
        [JsonConverter(typeof(ConcreteTypeConverter<RvEmail>))]
        public IRvdEmail Email;

        public StaffEmailChanged() : base(null)
        {
        }

        public StaffEmailChanged(string staffCode, IRvdEmail email) : base(staffCode)
        {
            Email = email;
        }
    }
}
