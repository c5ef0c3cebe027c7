/*
 * Event payload naming the timeslip summary to remove; it only keeps the reference it is given.
 */
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Commands
{
    public class RemoveTimeslipCommand : IEvent
    {
        public TimeslipSummary Timeslip;

        public RemoveTimeslipCommand(TimeslipSummary timeslip)
        {
            Timeslip = timeslip;
        }
    }
}
