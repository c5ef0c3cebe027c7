/*
 * System info for the default client, reporting a fixed version string alongside the user name
 * from the base.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    using MelnoMex.Interfaces.Client.Http;

    public class DefaultAppSystemInfo : AppSystemInfo
    {
        public DefaultAppSystemInfo(IUserCredentials credentials)
            : base(credentials)
        { }

        public override string Version
        {
            get
            {
                return "1.0";
            }
        }
    }
}
