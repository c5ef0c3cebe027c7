/*
 * Mutation with a plain bool RequestNewPassword result, false until set; the constructor attaches
 * Variables for the tenant and the user.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class RequestNewPasswordMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public bool RequestNewPassword { get; set; }

        public RequestNewPasswordMutation()
        {

        }

        public RequestNewPasswordMutation(string username, string tenant)
        {
            // The username argument is stored in the Email variable.
            var variables = new Variables
			{
				Email = username,
				TenantId = tenant
			};
            AddVariables(variables);
        }

		public class Variables : GenericParams
		{
			public string Email { get; set; }

			public string TenantId { get; set; }
		}
	}
}
