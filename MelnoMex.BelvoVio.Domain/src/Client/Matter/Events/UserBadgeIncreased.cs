/*
 * Defines a tenant-and-user event with no members of its own, declared as an IReactiveEvent on top
 * of TenantUserEvent.
 */
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class UserBadgeIncreased : TenantUserEvent, IReactiveEvent
    {
        public UserBadgeIncreased()
        {
        }

        /// <summary>
        /// Passes only tenant and user name to the base, since no matter file number is involved.
        /// </summary>
        public UserBadgeIncreased(string tenant, string userName)
            : base(tenant, userName)
        {
        }
    }
}
