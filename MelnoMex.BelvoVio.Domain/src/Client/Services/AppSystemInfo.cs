/*
 * Base system info that reports the current user's name and leaves the version to subclasses.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    using global::MelnoMex.Interfaces.Client.Http;
    using global::MelnoMex.Interfaces.Client.Configuration;

    public abstract class AppSystemInfo : IMelnoMexSystemInfo
    {
        readonly IUserCredentials _credentials;
        public abstract string Version { get; }
        /// <summary>
        /// Read from the credentials on every access, so it follows changes to the username.
        /// </summary>
        public string Name { get { return _credentials.Username; } }

        public AppSystemInfo(IUserCredentials credentials)
        {
            _credentials = credentials;
        }
    }
}
