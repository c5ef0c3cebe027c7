/*
 * Device information provider that answers the version, operating system and connection queries
 * with one fixed string each.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class DefaultDevice : IDevice
    {
        public string GetVersion()
        {
            return "not implemented";
        }

        public string GetOS()
        {
            return "not implemented";
        }

        public string GetConnection()
        {
            return "not implemented";
        }
    }
}
