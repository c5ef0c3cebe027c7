/*
 * Query shape for listing users, where UsersQuery carries an Administrator field whose UserList
 * holds the variables for its Users field. Building it with a filter attaches variables with First
 * set to 100, Offset to 0 and IsStaff to true, so only the filter text varies between calls. The
 * parameterless UsersQuery constructor leaves Administrator null.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using System.Collections.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class UsersQuery : GraphQuery
    {
        public UserList Administrator { get; set; }

        public UsersQuery() { }

        public UsersQuery(string filter)
        {
            Administrator = new UserList(filter);
        }
    }

    public class UserList : GraphObject
    {
        public class Variables : GenericParams
        {
            public int First { get; set; }
            public int Offset { get; set; }
            public string Filter { get; set; }
            public bool IsStaff { get; set; }

            public Variables(string filter)
            {
                First = 100;
                Offset = 0;
                Filter = filter;
                IsStaff = true;
            }
        }

        public UserList(string filter)
        {
            AddVariables(new Variables(filter));
        }

        [GraphVariables(typeof(Variables))]
        public UserContainer Users { get; set; }
    }

    public class UserContainer : GraphObject
    {
        public List<User> User { get; set; }
    }

    /// <summary>
    /// Each user entry carries an id string, an email and a friendly name.
    /// </summary>
    public class User : GraphObject
    {
        public string UserID { get; set; }
        public string Email { get; set; }
        public string FriendlyName { get; set; }
    }
}
