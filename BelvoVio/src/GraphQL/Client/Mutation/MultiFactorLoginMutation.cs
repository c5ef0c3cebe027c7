/*
 * Mutation whose Otp field is a TokenResponse; the constructor attaches the code, the tenant and a
 * token as Variables.
 */
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class MultiFactorLoginMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public TokenResponse Otp { get; set; }

        public MultiFactorLoginMutation()
        {

        }

        /// <summary>
        /// The argument order differs from Variables: authToken, the last argument, goes into
        /// Token, and otp goes into Otp.
        /// </summary>
        public MultiFactorLoginMutation(string otp, string tenant, string authToken)
        {
			var variables = new Variables
			{
				Token = authToken,
				Otp = otp,
				TenantId = tenant
			};
			AddVariables(variables);
        }

		public class Variables : GenericParams
		{
			public string Token { get; set; }

			public string Otp { get; set; }

			public string TenantId { get; set; }
		}
    }
}
