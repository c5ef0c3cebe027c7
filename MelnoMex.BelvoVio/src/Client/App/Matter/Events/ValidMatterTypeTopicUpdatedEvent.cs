/*
 * Tenant event pairing a matter type with a topic category, built through its single
 * three-argument constructor.
 */
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Client.App.Matter.Events
{
	public class ValidMatterTypeTopicUpdatedEvent : TenantDomainEvent
	{
		public ValidMatterTypeTopicUpdatedEvent(string tenant, string matterType, string topicCategory) : base(tenant)
		{
		    MatterType = matterType;
		    TopicCategory = topicCategory;
		}

	    public string MatterType { get; set; }

	    public string TopicCategory { get; set; }
	}
}
