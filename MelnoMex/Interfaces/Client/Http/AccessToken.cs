using System;
using Newtonsoft.Json;

namespace MelnoMex.Interfaces.Client.Http
{
    /// <summary>
    /// A bearer token as the token service returns it (OAuth field names).
    /// </summary>
    public class AccessToken
    {
        [JsonProperty("access_token")]
        public string Token { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Lifetime in seconds from when it was issued; 0 means it does not expire.
        /// </summary>
        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonIgnore]
        public DateTime IssuedAt { get; set; } = DateTime.UtcNow;
    }
}
