/*
 * Mutation whose ResendOtp field is a TokenResponse; the two-argument constructor attaches the
 * token and tenant as Variables.
 */
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class ResendOtpMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public TokenResponse ResendOtp { get; set; }

        public ResendOtpMutation()
        {

        }

        /// <summary>
        /// Watch the order: tenant comes first, and authToken goes into Token.
        /// </summary>
        public ResendOtpMutation(string tenant, string authToken)
        {
            var variables = new Variables
			{
				Token = authToken,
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
