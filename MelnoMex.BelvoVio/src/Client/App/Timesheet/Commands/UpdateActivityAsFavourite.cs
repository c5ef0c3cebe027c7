/*
 * A user-scoped command that marks or unmarks one activity, identified by ID, as a favourite.
 */
using MelnoMex.BelvoVio.Client.App.Timesheet.Queries;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Client.App.Timesheet.Commands
{
    public class UpdateActivityAsFavourite : UserCmd<bool>
    {
        public int ActivityID { get; set; }
        public bool ShouldFavourite { get; set; }

        /// <summary>
        /// Passes null for both tenant and user to the base constructor.
        /// </summary>
        public UpdateActivityAsFavourite() : base(null, null) { }

        /// <summary>
        /// ShouldFavourite is not a parameter here, so it stays false unless it is set afterwards.
        /// </summary>
        public UpdateActivityAsFavourite(int activityID, string tenant, string userName) : base(tenant, userName)
        {
            this.ActivityID = activityID;
        }
    }
}
