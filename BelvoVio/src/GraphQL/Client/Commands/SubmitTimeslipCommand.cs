/*
 * Event payload carrying one timeslip summary to submit; the constructor only keeps the reference.
 */
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Commands
{
    public class SubmitTimeslipCommand : IEvent
    {
        public TimeslipSummary Timeslip;

        public SubmitTimeslipCommand(TimeslipSummary timeslip)
        {
            Timeslip = timeslip;
        }
    }
}
