using System;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// Logs a user in with credentials of type TR and hands out tokens of type T.
    /// </summary>
    public interface IAuthenticationService<T, TR>
    {
        TR Credentials { get; set; }

        /// <summary>
        /// Starts false; true while a token is held, false again once it expires or is dropped.
        /// </summary>
        IObservable<bool> IsAuthenticated { get; }

        /// <summary>
        /// The tokens as they are issued; a new subscriber gets the latest one.
        /// </summary>
        IObservable<T> Tokens { get; }

        IObservable<T> Login(TR credentials);
    }
}
