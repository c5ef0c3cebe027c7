/*
 * Password-grant login client for users. Login takes the tenant's token URL from host
 * configuration, posts form-encoded credentials and, on the first token, stores it and copies the
 * credentials used. A repeated Login without credentials replays the current token stream instead
 * of posting. GetToken maps responses with GetAccessTokenOrError, so lockouts surface as
 * UserLockedOutException. Logout drops the password, stops the expiry timers and publishes an
 * empty token and a false authenticated state.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using MelnoMex.Common.Client.Http;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Core.Interfaces.Reliability;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.Interfaces.Client.IoC;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Tenant;

namespace MelnoMex.BelvoVio.Domain.Http
{
    public class UserAuthenticationServiceClient : BelvoVioAuthenticationServiceClient<UserAccessToken, IUserCredentials>, IUserAuthenticationService
    {
        private readonly IRvServiceHostConfiguration _configuration;
        /// <summary>
        /// Null configuration goes to the base, so AuthenticationUrl stays unset until Login
        /// resolves it for the tenant.
        /// </summary>
        public UserAuthenticationServiceClient(IRvServiceHostConfiguration configuration,
                                               IUserCredentials credentials,
                                               ISecurityMode securityMode,
                                               IReliabilityManager reliably,
                                               HttpClient client,
                                               IApplicationContainer errorSource401 = null,
                                               bool automaticRefresh = true,
                                               IScheduler defaultScheduler = null)
            : base(credentials, securityMode, null, reliably, client, errorSource401, automaticRefresh, defaultScheduler)
        {
            _configuration = configuration;
        }

        public override IObservable<UserAccessToken> Login(IUserCredentials credentials = null)
        {
            return RrObservable.Create<UserAccessToken>(o =>
                {
                    // Passing credentials forces a new login even if one already succeeded.
                    if (credentials != null)
                    {
                        _authenticated = false;
                    }

                    if (_authenticated == false)
                    {
                        // The flag is set before the request, so a concurrent Login takes the
                        // replay branch. The error handler below resets it so a later call
                        // retries.
                        _authenticated = true;

                        if (credentials == null)
                        {
                            credentials = GetDefaultCredentials();
                        }

                        // AuthenticationUrl is written as a side effect of this pipeline for
                        // credentials.Tenant, so this must run before the token request below.
                        _configuration.MonitorConfiguration(credentials.Tenant)
                                      .Do(cfg => AuthenticationUrl = "{0}/token".FormatWith(cfg.BelvoVioAuthenticationServiceBaseUrl))
                                      .Value();

                        OnInformation("Connecting to: {0}", AuthenticationUrl);

                        // FirstAsync keeps only the first token. On success the existing
                        // Credentials object is updated field by field, not replaced, and then
                        // SetToken is called.
                        return GetTokenForUser(credentials)
                            .FirstAsync()
                            .Do(token =>
                            {
                                CurrentToken = token;
                                Credentials.Username = credentials.Username;
                                Credentials.Password = credentials.Password;
                                Credentials.Key = credentials.Key;
                                Credentials.Tenant = credentials.Tenant;
                                Credentials.RefreshToken = credentials.RefreshToken;
                                SetToken(token);
                            }, ex => _authenticated = false)
                            .Subscribe(o);
                    }
                    else
                    {
                        // When already authenticated, the subscriber gets the first value from
                        // _tokens.
                        return _tokens.FirstAsync().Subscribe(o);
                    }
                });

        }

        /// <summary>
        /// Unlike the base GetToken, this posts straight through the HttpClient without the
        /// reliability manager. It converts the response with GetAccessTokenOrError.
        /// </summary>
        public override IObservable<UserAccessToken> GetToken(IUserCredentials credentials)
        {
            return RrObservable.Create<HttpResponseMessage>(() => _client.PostAsync(new Uri(AuthenticationUrl),
                                                                       GetOAuthCredentialsAsContent(credentials))
                                                            .WaitR())
                .GetAccessTokenOrError<UserAccessToken>();
        }

        /// <summary>
        /// Form body for the password grant, in this order. Tenant t, user u and password p give
        /// grant_type=password&amp;tenant=t&amp;username=u&amp;password=p.
        /// </summary>
        protected override HttpContent GetOAuthCredentialsAsContent(IUserCredentials userCredentials)
        {
            var formParams = new List<KeyValuePair<string, string>>();
            formParams.Add(new KeyValuePair<string, string>("grant_type", "password"));
            formParams.Add(new KeyValuePair<string, string>("tenant", userCredentials.Tenant));
            formParams.Add(new KeyValuePair<string, string>("username", userCredentials.Username));
            formParams.Add(new KeyValuePair<string, string>("password", userCredentials.Password));
            return new FormUrlEncodedContent(formParams);
        }

        public void Logout()
        {
            // The replacement keeps only tenant and username. Password, key and refresh token are
            // dropped.
            Credentials = new UserCredentials { Tenant = Credentials.Tenant, Username = Credentials.Username };
            _expirationTimers.DisposeAll();
            _expirationTimers.Clear();
            // Subscribers of _tokens receive an empty token as the logged-out signal.
            _tokens.OnNext(new UserAccessToken());
            _isAuthenticated.OnNext(false);
        }
    }
}
