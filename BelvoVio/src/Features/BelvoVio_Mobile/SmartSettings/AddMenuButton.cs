/*
 * Event whose only payload is a MenuButton to be added.
 */
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Common;

namespace BelvoVio.Features.BelvoVio_Mobile.SmartSettings
{
    public class AddMenuButton : IEvent
    {
        public MenuButton Button { get; set; }
    }
}
