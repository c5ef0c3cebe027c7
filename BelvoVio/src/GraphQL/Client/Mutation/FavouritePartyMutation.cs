/*
 * Same pattern keyed by NameId: one Variables instance holding ShouldFavourite and NameId, and a
 * nullable UpdatePartyAsFavourite result.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class FavouritePartyMutation : GraphMutation
    {
        public FavouritePartyMutation()
        {
        }
            
        /// <summary>
        /// nameId is copied as given; nothing here checks it.
        /// </summary>
        public FavouritePartyMutation(bool shouldFavourite, int nameId)
        {
            AddVariables(new Variables()
            {
                ShouldFavourite = shouldFavourite,
                NameId = nameId
            });
        }
            
        [GraphVariables(typeof(Variables))] public bool? UpdatePartyAsFavourite { get; set; }

        public class Variables : GenericParams
        {
            public int NameId { get; set; }
            public bool ShouldFavourite { get; set; }
        }
    }
}
