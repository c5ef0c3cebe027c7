using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Text;
using Newtonsoft.Json;

namespace MelnoMex.Core.Http
{
    /// <summary>
    /// Request and response bodies as JSON.
    /// </summary>
    public static class HttpContentExtensions
    {
        /// <summary>
        /// The value as a JSON body (application/json, UTF-8); a string becomes a JSON string.
        /// </summary>
        public static StringContent ToJsonContent(this object value)
        {
            return new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// The content as a one-value sequence.
        /// </summary>
        public static IObservable<HttpContent> ToObservable(this HttpContent content)
        {
            return Observable.Return(content);
        }
    }
}
