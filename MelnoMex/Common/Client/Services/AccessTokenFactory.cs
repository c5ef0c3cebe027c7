using MelnoMex.Interfaces.Client.Http;
using Newtonsoft.Json;

namespace MelnoMex.Common.Client.Services
{
    /// <summary>
    /// Reads a token service's JSON answer as a token, stamped as issued now.
    /// </summary>
    public class AccessTokenFactory
    {
        public T FromJson<T>(string json) where T : AccessToken
        {
            var token = JsonConvert.DeserializeObject<T>(json);
            if (token != null) token.IssuedAt = System.DateTime.UtcNow;
            return token;
        }
    }
}
