/*
 * Same pattern as the activity version but keyed by MatterId: one Variables instance holding
 * ShouldFavourite and MatterId, and a nullable UpdateMatterAsFavourite result.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class FavouriteMatterMutation : GraphMutation
    {
        public FavouriteMatterMutation()
        {
        }
            
        /// <summary>
        /// Favouriting and unfavouriting both use this constructor; only shouldFavourite differs.
        /// </summary>
        public FavouriteMatterMutation(bool shouldFavourite, int matterId)
        {
            AddVariables(new Variables()
            {
                ShouldFavourite = shouldFavourite,
                MatterId = matterId
            });
        }
            
        [GraphVariables(typeof(Variables))] public bool? UpdateMatterAsFavourite { get; set; }

        public class Variables : GenericParams
        {
            public int MatterId { get; set; }
            public bool ShouldFavourite { get; set; }
        }
    }
}
