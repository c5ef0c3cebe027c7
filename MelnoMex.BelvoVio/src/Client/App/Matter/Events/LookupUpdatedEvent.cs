using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	/// <summary>
	/// A firm lookup setting, named by Description, took these values; any of them may be null.
	/// </summary>
	public class LookupUpdatedEvent : FirmDomainEvent
	{
		public string Description { get; set; }
		public int? LookupSequence { get; set; }
		public string StringValue { get; set; }
		public bool? BoolValue { get; set; }
		public DateTime? DateValue { get; set; }
		public int? NumberValue { get; set; }
		public string ImageValue { get; set; }

		public LookupUpdatedEvent()
		{
		}

		public LookupUpdatedEvent(string description, int? lookupSequence, string stringValue, bool? boolValue, DateTime? dateValue, int? numberValue, string imageValue) : base(null)
		{
			Description = description;
			LookupSequence = lookupSequence;
			StringValue = stringValue;
			BoolValue = boolValue;
			DateValue = dateValue;
			NumberValue = numberValue;
			ImageValue = imageValue;
		}
	}
}
