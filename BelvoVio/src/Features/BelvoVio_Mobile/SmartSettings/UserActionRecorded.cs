/*
 * Event carrying one recorded user action for the orchestrator to store and analyse.
 */
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.BelvoVio_Mobile.SmartSettings
{
    public class UserActionRecorded : IEvent
    {      
        public UserActionInfo ActionInfo { get; set; }
    }
}
