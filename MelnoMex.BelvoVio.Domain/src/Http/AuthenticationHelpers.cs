/*
 * Turns a stream of HTTP responses into a stream of access tokens. For each response it checks the
 * success status, reads the body synchronously, parses it into T with AccessTokenFactory, then
 * emits the token and completes. Any failure in those steps becomes an error. An X-Challenge
 * header on the failing response replaces that error with UserLockedOutException, and upstream
 * errors pass through unchanged.
 */
using System;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using MelnoMex.Common.Client.Services;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.BelvoVio.Domain.Tenant;

namespace MelnoMex.BelvoVio.Domain.Http
{
    public static class AuthenticationHelpers
    {
        public static IObservable<T> GetAccessTokenOrError<T>(this IObservable<HttpResponseMessage> response) where T : AccessToken
        {
            return Observable.Create<T>(o =>
                {
                    var disposer = new CompositeDisposable();
                    response.Subscribe(resp =>
                        {
                            try
                            {
                                resp.EnsureSuccessStatusCode();

                                // Wait blocks inside the OnNext callback until the body is read,
                                // so the token is emitted on the same call.
                                var jsonString = resp.Content.ReadAsStringAsync()
                                                     .ToObservable()
                                                     .Wait();

                                var token = new AccessTokenFactory().FromJson<T>(jsonString);

                                o.OnNext(token);
                                // The stream completes right after the first successfully parsed
                                // token.
                                o.OnCompleted();
                            }
                            catch (Exception e)
                            {
                                // The header is checked only after a failure, whether from the
                                // status check, the read or the parse.
                                if (resp.Headers.Contains("X-Challenge"))
                                {
                                    o.OnError(new UserLockedOutException());
                                }
                                else
                                {
                                    o.OnError(e);
                                }
                            }
                        }, error => o.OnError(error))
                        .DisposedBy(disposer);

                    // Disposing the returned object ends the upstream subscription.
                    return disposer;
                });
        }

    }
}
