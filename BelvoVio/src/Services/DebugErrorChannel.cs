/*
 * Implements the error channel by discarding every report it receives.
 */
using MelnoMex.Interfaces.Client.Logging;

namespace BelvoVio.Services
{
    public class DebugErrorChannel : IErrorChannel
    {
        public void Send(ErrorReport report)
        {
        }
    }
}
