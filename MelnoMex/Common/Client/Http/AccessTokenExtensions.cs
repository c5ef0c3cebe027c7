using System;
using System.Net.Http;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Services;
using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// Reads token service responses.
    /// </summary>
    public static class AccessTokenExtensions
    {
        /// <summary>
        /// The token in each response; a response that is not a success fails with
        /// HttpRequestException.
        /// </summary>
        public static IObservable<T> GetAccessToken<T>(this IObservable<HttpResponseMessage> responses) where T : AccessToken
        {
            return responses.SelectMany(r => r.EnsureSuccessStatusCode().Content.ReadAsStringAsync())
                .Select(json => new AccessTokenFactory().FromJson<T>(json));
        }
    }
}
