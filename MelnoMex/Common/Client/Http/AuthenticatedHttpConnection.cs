using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MelnoMex.Core.Interfaces.Reliability;
using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// Calls made as the signed-in user: each waits for the current token and sends it as a
    /// bearer token. The calls go through a client of its own (same time-out and accepted types
    /// as the one given), so the token never rides on anonymous calls.
    /// </summary>
    public class AuthenticatedHttpConnection<T, TR> : IHttpConnection
        where T : AccessToken where TR : class
    {
        private readonly IAuthenticationService<T, TR> _auth;
        private readonly HttpClient _client;
        private readonly IReliabilityManager _reliably;

        public AuthenticatedHttpConnection(IAuthenticationService<T, TR> auth, HttpClient client, IReliabilityManager reliably)
        {
            _auth = auth;
            _client = new HttpClient(new TransferCompressionHandler()) { Timeout = client.Timeout };
            foreach (var accept in client.DefaultRequestHeaders.Accept) _client.DefaultRequestHeaders.Accept.Add(accept);
            _reliably = reliably;
        }

        public IObservable<HttpResponseMessage> Call(Func<HttpClient, Task<HttpResponseMessage>> call)
        {
            return _auth.Tokens.FirstAsync().SelectMany(token =>
            {
                Func<Task<HttpResponseMessage>> send = () =>
                {
                    _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.Token);
                    return call(_client);
                };

                return _reliably == null ? Observable.FromAsync(send) : _reliably.CallOverHttpForever(send);
            });
        }
    }
}
