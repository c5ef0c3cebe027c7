using System;
using System.Reactive.Linq;
using MelnoMex.Interfaces.Client.Http;
using Newtonsoft.Json;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// The token a user gets on login, with who they are (user name, display name, role).
    /// </summary>
    public class UserAccessToken : AccessToken
    {
        [JsonProperty("userName")]
        public string Username { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }

        public IObservable<UserAccessToken> ToObservable()
        {
            return Observable.Return(this);
        }
    }
}
