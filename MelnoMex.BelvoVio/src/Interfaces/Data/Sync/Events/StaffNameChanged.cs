/*
 * Staff event carrying a changed name for a staff code, with or without a tenant; the converter
 * deserialises the interface-typed Name as RvName, and the parameterless constructor passes null
 * for the staff code.
 */
using System.ComponentModel.DataAnnotations;
using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using Newtonsoft.Json;
namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
	public class StaffNameChanged : StaffDomainEvent
	{
		[JsonConverter(typeof(ConcreteTypeConverter<RvName>))]
		public IRvdName Name { get; set; }

        public StaffNameChanged()
            :base(null)
        {
        }

	    public StaffNameChanged(string tenant, string staffCode, IRvdName name)
	        : base(tenant, staffCode)
	    {
	        Name = name;
	    }

	    public StaffNameChanged(string staffCode, IRvdName name)
            : base(staffCode)
        {
            Name = name;
        }
    }
}
