/*
 * Token result shared by the login, one-time-password, resend and refresh mutations: access and
 * refresh tokens, ExpiresIn, and status and error fields.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    public class TokenResponse : GraphObject
	{
		public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public int ExpiresIn { get; set; }
        public int StatusCode { get; set; }
        public bool IsError { get; set; }
        public string ErrorDescription { get; set; }
        public string Error { get; set; }
        public string AuthenticationMethod { get; set; }
    }
}
