/*
 * An event carrying a matter's file number, which the party details page publishes when a matter
 * is opened.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.BelvoVio_Mobile.EventSync
{
    public class ViewMatterEvent : IEvent
    {
        public string FileNumber { get; set; }
        public ViewMatterEvent(string filenumber)
        {
            FileNumber = filenumber;
        }
    }
}
