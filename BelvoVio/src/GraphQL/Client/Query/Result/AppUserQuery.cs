/*
 * Requests one appUser field, typed as AdminStatus, with no arguments.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Models.User;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class AppUserQuery : GraphQuery
   {
      public AdminStatus AppUser { get; set; }
   }
}
