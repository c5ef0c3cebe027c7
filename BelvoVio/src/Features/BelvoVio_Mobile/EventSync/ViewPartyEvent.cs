/*
 * An event carrying a party's integer name id, given to the constructor and settable afterward.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.BelvoVio_Mobile.EventSync
{
    public class ViewPartyEvent : IEvent
    {
        public int NameId { get; set; }
        public ViewPartyEvent(int nameId)
        {
            NameId = nameId;
        }
    }
}
