/*
 * Login mutation whose Login field is a TokenResponse; the three-argument constructor attaches
 * UserName, Password and TenantId as Variables.
 */
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class LoginMutation : GraphMutation
	{
        [GraphVariables(typeof(Variables))]
        public TokenResponse Login { get; set; }

        /// <summary>
        /// Marked IgnoreInGraphQL and set only by callers; neither constructor touches it, so it
        /// starts false.
        /// </summary>
        [IgnoreInGraphQL]
        public bool ShouldSave { get; set; }

        public LoginMutation()
        {

        }

        public LoginMutation(string username, string password, string tenant)
        {
            var variables = new Variables
			{
				UserName = username,
				Password = password,
				TenantId = tenant
            };
            AddVariables(variables);
        }

		public class Variables : GenericParams
		{
			public string UserName { get;set; }

			public string Password { get; set; }

			public string TenantId { get; set; }
		}
	}
}
