/*
 * Mutation whose ChangePassword field is a ChangePasswordResponse; the two-argument constructor
 * puts the old and new passwords into Variables and attaches them, while the empty constructor
 * attaches nothing.
 */
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class ChangePasswordMutation : GraphMutation
    {
        public ChangePasswordMutation()
        {

        }

        /// <summary>
        /// Neither password is checked here, so empty or null strings pass through as given.
        /// </summary>
        public ChangePasswordMutation(string oldPass, string newPass)
        {
            var variables = new Variables
            {
                OldPassword = oldPass,
                NewPassword = newPass
			};
            AddVariables(variables);
        }
            
        [GraphVariables(typeof(Variables))]
        public ChangePasswordResponse ChangePassword { get; set; }

        public class Variables : GenericParams
		{
			public string OldPassword { get; set; }
            public string NewPassword { get; set; }
		}
	}
}
