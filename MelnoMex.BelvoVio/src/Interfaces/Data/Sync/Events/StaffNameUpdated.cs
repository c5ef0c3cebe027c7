/*
 * Staff name update built on the tenant update event rather than the staff base, so it keeps its
 * own StaffCode and can also list property changes; both constructors pass a null tenant.
 */
using System.ComponentModel.DataAnnotations;
using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using Newtonsoft.Json;
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class StaffNameUpdated : TenantUpdatedEvent  
    {
        public string StaffCode { get; private set; }
        [JsonConverter(typeof(ConcreteTypeConverter<RvName>))]
        public IRvdName Name { get; private set; }

        public StaffNameUpdated() : base(null)
        {
        }

        public StaffNameUpdated(string staffCode, IRvdName name) : base(null)
        {
            StaffCode = staffCode;
            Name = name;
        }
    }
}
