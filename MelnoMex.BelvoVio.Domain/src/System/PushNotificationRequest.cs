/*
 * Holds the data for one push notification, sent as a user domain event that can be raised
 * reactively: title, message, channel, badge count, optional expiry, a parameter and extra
 * properties for one tenant's user.
 */
using System;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.System
{
	public class PushNotificationRequest: UserDomainEvent, IReactiveEvent
	{

        [Obsolete("Use username instead, need to remove these legacy references to userId and convert PNS system to tag ppl with userNames instead")]
        public Guid? UserId { get; set; }
        public string Title { get; set; }
        public DateTime? ExpirationTime { get; set; }
        public ChannelType Channel { get; set; }
        public string Parameter { get; set; }
        public int BadgeCount { get; set; }
        public string[] Properties { get; set; }
		public string Message { get; set; }

        public PushNotificationRequest()
		{
		}

		/// <summary>
		/// The recipient is named by user name and passed to the base event, and UserId stays null.
		/// </summary>
		public PushNotificationRequest(string tenant, string userName)
            : base(tenant, userName)
		{
		}

        /// <summary>
        /// The base event gets a null user name here, so UserId is the only recipient identifier
        /// this event carries.
        /// </summary>
        [Obsolete("Use username instead, need to remove these legacy references to userId and convert PNS system to tag ppl with userNames instead")]
        public PushNotificationRequest(string tenant, Guid? userId)
            :base(tenant, null)
        {
            UserId = userId;
        }
	}
}
