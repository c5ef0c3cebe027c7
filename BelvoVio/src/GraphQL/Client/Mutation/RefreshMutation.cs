/*
 * Mutation whose RefreshToken field is a TokenResponse; the two-argument constructor attaches the
 * refresh token and tenant id as Variables.
 */
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class RefreshMutation : GraphMutation
	{
        public RefreshMutation()
        {

        }

        public RefreshMutation(string refreshToken, string tenantId)
        {
			var variables = new Variables
			{
				RefreshToken = refreshToken,
				TenantId = tenantId
			};
			AddVariables(variables);
        }

        /// <summary>
        /// This is the response field; Variables.RefreshToken below is a separate property on a
        /// separate class.
        /// </summary>
        [GraphVariables(typeof(Variables))]
        public TokenResponse RefreshToken { get; set; }

		public class Variables : GenericParams
		{
			public string RefreshToken { get; set; }

			public string TenantId { get; set; }
		}
	}
}
