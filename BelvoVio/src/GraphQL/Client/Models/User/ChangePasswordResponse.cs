/*
 * Result of the ChangePassword mutation: a numeric StatusCode and a Message.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    public class ChangePasswordResponse : GraphObject
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }
}
