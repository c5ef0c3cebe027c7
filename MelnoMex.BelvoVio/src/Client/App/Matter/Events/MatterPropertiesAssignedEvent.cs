using MelnoMex.Common.Client.Serialisation;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Domain.Shared.Model;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	/// <summary>
	/// Sets the matter's properties (stage, FIRB, family, property and its label); they are read
	/// back as RvMatterProperty.
	/// </summary>
	public class MatterPropertiesAssignedEvent : MatterDomainEvent
	{
		[JsonConverter(typeof(ConcreteTypeConverter<RvMatterProperty>))]
		public IRvMatterProperty Properties { get; private set; }

		public MatterPropertiesAssignedEvent()
		{
		}

		public MatterPropertiesAssignedEvent(string fileNumber, IRvMatterProperty properties)
			: base(fileNumber)
		{
			Properties = properties;
		}
	}
}
