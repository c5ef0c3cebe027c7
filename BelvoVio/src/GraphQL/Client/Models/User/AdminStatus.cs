/*
 * A user's administrator and internal flags, Name, UserId and a ChangePassword flag, all plain
 * settable properties.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    public class AdminStatus : GraphObject
    {
        public bool IsAdministrator { get; set; }
        public bool IsInternal { get; set; }
        public string Name { get; set; }
        public bool ChangePassword { get; set; }
        public string UserId { get; set; }
    }
}
