/*
 * Records a staff member's association with a matter identified by file number. It holds type,
 * name key, reference, relationship key, matter-name key and an optional sort order.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class LegacyLeapStaffAssociatedWithMatterEvent : MatterDomainEvent
	{
		// ReSharper disable UnusedAutoPropertyAccessor.Local

		public string Type { get; private set; }

		public string NameKey { get; private set; }

		public string Reference { get; private set; }

		public int RelationshipKey { get; private set; }

		public int MatterNameKey { get; private set; }

		/// <summary>
		/// Null when no sort order was supplied.
		/// </summary>
		public float? SortOrder { get; private set; }
		// ReSharper restore UnusedAutoPropertyAccessor.Local

		public LegacyLeapStaffAssociatedWithMatterEvent()
		{
			// for serialization
		}

		/// <summary>
		/// Only the file number goes to MatterDomainEvent; the rest is stored here.
		/// </summary>
		public LegacyLeapStaffAssociatedWithMatterEvent(string fileNumber,
			string type,
			string namekey,
			string reference,
			int relationshipKey,
			int matterNameKey,
			float? sortOrder) : base(fileNumber)
		{
			Type = type;
			NameKey = namekey;
			Reference = reference;
			RelationshipKey = relationshipKey;
			MatterNameKey = matterNameKey;
			SortOrder = sortOrder;
		}
	}
}
