/*
 * Login with credentials yields an access token; IsAuthenticated streams the authentication state,
 * and Logout signs out.
 */
using System;
using MelnoMex.Common.Client.Http;
using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.BelvoVio.Domain.Http
{
    public interface IUserAuthenticationService
    {
        IObservable<bool> IsAuthenticated { get; }
        IObservable<UserAccessToken> Login(IUserCredentials credentials);
        void Logout();
    }
}
