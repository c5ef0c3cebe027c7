/*
 * Reports the device version, operating system and connection as strings.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public interface IDevice
    {
        string GetVersion();
        string GetOS();
        string GetConnection();
    }
}
