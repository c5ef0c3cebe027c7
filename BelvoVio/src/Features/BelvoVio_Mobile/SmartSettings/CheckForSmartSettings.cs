/*
 * Payload-free event that makes the orchestrator publish any pending suggestion or prompt.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.BelvoVio_Mobile.SmartSettings
{
    public class CheckForSmartSettings : IEvent
    {

    }
}
