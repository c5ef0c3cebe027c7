/*
 * Carries a favourite flag for one activity: true and false both go through the same Variables,
 * together with ActivityId and an optional ActivityName.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class FavouriteActivityMutation : GraphMutation
    {
        public FavouriteActivityMutation()
        {
        }
            
        /// <summary>
        /// activityName defaults to null when the caller leaves it out.
        /// </summary>
        public FavouriteActivityMutation(bool shouldFavourite, int activityId, string activityName = null)
        {
            AddVariables(new Variables()
            {
                ShouldFavourite = shouldFavourite,
                ActivityId = activityId,
                ActivityName = activityName
            });
        }
            
        /// <summary>
        /// bool?, so an unset result reads as null, distinct from false.
        /// </summary>
        [GraphVariables(typeof(Variables))] public bool? UpdateActivityAsFavourite { get; set; }

        public class Variables : GenericParams
        {
            public int ActivityId { get; set; }
            public string ActivityName { get; set; }
            public bool ShouldFavourite { get; set; }
        }
    }
}
