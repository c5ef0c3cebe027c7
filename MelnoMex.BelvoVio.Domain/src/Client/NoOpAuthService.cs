/*
 * Implements the authentication service contract without contacting any server. Login keeps the
 * credentials it is given and returns a token that carries only the user name, and GetToken
 * returns an empty token. The logging callbacks throw nothing away loudly and do nothing, and
 * IsAuthenticated starts at false. Callers can share the one static Instance or create their own.
 */
using System;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client.Http;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.Common.Client.Http;
using System.Reactive;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public class NoOpAuthService : IAuthenticationService<UserAccessToken, IUserCredentials>
    {
        public NoOpAuthService()
        {
            // BehaviorSubject replays its current value to each new subscriber, and nothing in
            // this class pushes another value, so subscribers see false.
            IsAuthenticated = new BehaviorSubject<bool>(false);
        }

        /// <summary>
        /// When the static initializer runs, Instance is still null, so the null check falls
        /// through and one new instance is created.
        /// </summary>
        public static NoOpAuthService Instance = Instance ?? new NoOpAuthService();

        public void Dispose()
        {
        }

        public void OnDispose(IDisposable obj)
        {
        }

        public void OnError(Exception exception)
        {
        }

		public void OnError(string exceptionMessage, params object[] args)
        {
            
        }

        public void OnError(Exception innerException, string exceptionMessage, params object[] args)
        {
        }

        public void OnInformation(string info, params object[] args)
        {
            
        }

        public void OnWarning(string info, params object[] args)
        {
            
        }

        public void OnVerbose(string info, params object[] args)
        {
            
        }

        public IObservable<LogMessage<Exception>> Errors { get; private set; }
        public IObservable<LogMessage<string>> Information { get; private set; }
        public string ReporterName { get; private set; }

		public IObservable<UserAccessToken> Refresh()
        {
            throw new NotImplementedException();
        }

        public IObservable<UserAccessToken> Login(IUserCredentials credentials)
        {
            // Kept so that later reads of Credentials return what was passed to Login; credentials
            // must not be null, because Username is read from it.
            this.Credentials = credentials;
            return new UserAccessToken { Username = credentials.Username }.ToObservable();
        }

		public IObservable<UserAccessToken> GetToken(IUserCredentials credentials)
        {
            // The credentials are ignored here, unlike Login, which copies the user name into the
            // token.
            return new UserAccessToken().ToObservable();
        }

		public IUserCredentials Credentials { get; set; }

		public bool RequiresSSL { get; set; }

		public IObservable<UserAccessToken> Tokens { get; private set; }

		public IObservable<bool> IsAuthenticated { get; private set; }
    }
}
