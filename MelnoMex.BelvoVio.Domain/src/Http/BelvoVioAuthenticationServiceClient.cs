/*
 * Abstract base for token clients. It keeps the credentials, the HttpClient and the reliability
 * manager. It builds the token endpoint URL from the configured base URL. It gets a token by
 * posting credential content, built by the subclass, to that URL through the reliability manager
 * and turning the response into T.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Concurrency;
using MelnoMex.Common.Client.Http;
using MelnoMex.Core.Interfaces.Reliability;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.Interfaces.Client.IoC;

namespace MelnoMex.BelvoVio.Domain.Http
{
    public abstract class BelvoVioAuthenticationServiceClient<T, TR> : HttpAuthenticationService<T, TR>
        where TR : class where T : AccessToken
    {
        /// <summary>
        /// GetToken calls this on every post, so each request gets a freshly built body from the
        /// credentials passed in.
        /// </summary>
        protected abstract HttpContent GetOAuthCredentialsAsContent(TR credentials);
        protected readonly HttpClient _client;
        protected readonly IReliabilityManager _reliably;

        protected string AuthenticationUrl
        {
            get;
            set;
        }

        protected BelvoVioAuthenticationServiceClient(TR credentials,
                                                      ISecurityMode securityMode,
                                                      IAuthenticationServiceConfiguration configuration,
                                                      IReliabilityManager reliably,
                                                      HttpClient client,
                                                      IApplicationContainer errorSource401 = null,
                                                      bool automaticRefresh = true,
                                                      IScheduler defaultScheduler = null)
            : base(securityMode, errorSource401, automaticRefresh, defaultScheduler)
        {
            _reliably = reliably;
            _client = client;
            Credentials = credentials;

            // When configuration is null, AuthenticationUrl stays null until a subclass assigns
            // it. IsInsecure and GetToken both read it. A base URL B becomes "B/token".
            if (configuration != null)
            {
                AuthenticationUrl = string.Format("{0}/token",
                                                  configuration.BelvoVioAuthenticationServiceBaseUrl);
            }
        }

        public override TR GetDefaultCredentials()
        {
            return Credentials;
        }
        public override bool IsInsecure()
        {
            return !AuthenticationUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }
        public override IObservable<T> GetToken(TR credentials)
        {
            // The lambda makes each attempt create a new request and body. With no
            // DefaultScheduler, Scheduler.Immediate is used. GetAccessToken<T> turns the response
            // into a token.
            return _reliably.CallOverHttpForever(() => _client.PostAsync(new Uri(AuthenticationUrl),
                                                                         GetOAuthCredentialsAsContent(
                                                                             credentials)),
                                                 DefaultScheduler ?? Scheduler.Immediate).GetAccessToken<T>();
        }
    }
}
