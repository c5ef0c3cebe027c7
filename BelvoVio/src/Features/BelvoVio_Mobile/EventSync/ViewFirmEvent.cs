/*
 * An event type that carries no data, so its type alone is the message.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.BelvoVio_Mobile.EventSync
{
    public class ViewFirmEvent : IEvent
    {

    }
}
