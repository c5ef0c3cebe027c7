/*
 * Runs each caller's request on one shared HttpClient, either directly through
 * Observable.FromAsync or, when a reliability manager is given, through its CallOverHttpForever.
 */
using System;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MelnoMex.Core.Interfaces.Reliability;
using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// Calls made without signing in (e.g. looking up where a tenant's services are).
    /// </summary>
    public class AnonymousHttpConnection : IHttpConnection
    {
        private readonly HttpClient _client;
        private readonly IReliabilityManager _reliably;

        public AnonymousHttpConnection(HttpClient client, IReliabilityManager reliably)
        {
            _client = client;
            _reliably = reliably;
        }

        public IObservable<HttpResponseMessage> Call(Func<HttpClient, Task<HttpResponseMessage>> call)
        {
            // With no manager there is no retry: a failed request ends the observable with its
            // error.
            return _reliably == null
                ? Observable.FromAsync(() => call(_client))
                : _reliably.CallOverHttpForever(() => call(_client));
        }
    }
}
