using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.Interfaces.Client.IoC;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// Logs in against a token service over HTTP and keeps the token: it is published on Tokens,
    /// IsAuthenticated turns true, and when the token's lifetime ends IsAuthenticated turns false
    /// again. Credentials are not sent to an insecure (http) service while the app runs in secure
    /// mode. A 401 reported by the app drops the authentication too.
    /// </summary>
    public abstract class HttpAuthenticationService<T, TR> : ReportsStatus, IAuthenticationService<T, TR>
        where T : AccessToken where TR : class
    {
        protected readonly ReplaySubject<T> _tokens = new ReplaySubject<T>(1);
        protected readonly BehaviorSubject<bool> _isAuthenticated = new BehaviorSubject<bool>(false);
        protected readonly List<IDisposable> _expirationTimers = new List<IDisposable>();
        protected bool _authenticated;
        private readonly ISecurityMode _securityMode;
        private readonly bool _automaticRefresh;

        protected HttpAuthenticationService(ISecurityMode securityMode, IApplicationContainer errorSource401 = null, bool automaticRefresh = true, IScheduler defaultScheduler = null)
        {
            _securityMode = securityMode;
            _automaticRefresh = automaticRefresh;
            DefaultScheduler = defaultScheduler;

            if (errorSource401 != null)
            {
                OnDispose(errorSource401.GetHttpErrors()
                    .Where(e => e.Message != null && e.Message.Contains("401"))
                    .Subscribe(_ => LoseAuthentication()));
            }
        }

        public TR Credentials { get; set; }

        public T CurrentToken { get; protected set; }

        public IScheduler DefaultScheduler { get; protected set; }

        public IObservable<bool> IsAuthenticated { get { return _isAuthenticated; } }

        public IObservable<T> Tokens { get { return _tokens; } }

        /// <summary>
        /// Asks the token service for a token for these credentials.
        /// </summary>
        public abstract IObservable<T> GetToken(TR credentials);

        /// <summary>
        /// The token for this user's credentials (GetToken).
        /// </summary>
        protected IObservable<T> GetTokenForUser(TR credentials)
        {
            return GetToken(credentials);
        }

        public virtual TR GetDefaultCredentials()
        {
            return Credentials;
        }

        /// <summary>
        /// Whether the token service is reached without encryption.
        /// </summary>
        public virtual bool IsInsecure()
        {
            return false;
        }

        public virtual IObservable<T> Login(TR credentials = null)
        {
            return Observable.Defer(() =>
            {
                if (_securityMode != null && _securityMode.IsSecure && IsInsecure())
                    return Observable.Throw<T>(new InvalidOperationException("Credentials are only sent over a secure (https) connection"));

                var toUse = credentials ?? GetDefaultCredentials();
                return GetToken(toUse).Do(token =>
                {
                    Credentials = toUse;
                    CurrentToken = token;
                    SetToken(token);
                });
            });
        }

        /// <summary>
        /// Logs in again with the credentials last used.
        /// </summary>
        public IObservable<T> Refresh()
        {
            return Login(Credentials);
        }

        /// <summary>
        /// Publishes the token and marks the service authenticated until the token expires
        /// (ExpiresIn seconds; 0 never expires). Expiry is only watched with automatic refresh
        /// on, and a newer token replaces the older one's timer.
        /// </summary>
        protected void SetToken(T token)
        {
            _expirationTimers.DisposeAll();
            _expirationTimers.Clear();

            _tokens.OnNext(token);
            _isAuthenticated.OnNext(true);

            if (_automaticRefresh && token != null && token.ExpiresIn > 0)
            {
                _expirationTimers.Add(Observable.Timer(TimeSpan.FromSeconds(token.ExpiresIn), DefaultScheduler ?? Scheduler.Default)
                    .Subscribe(_ => LoseAuthentication()));
            }
        }

        private void LoseAuthentication()
        {
            _authenticated = false;
            _isAuthenticated.OnNext(false);
        }
    }
}
