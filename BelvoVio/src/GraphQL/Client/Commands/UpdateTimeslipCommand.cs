/*
 * Event payload carrying an edited timeslip summary and a ShouldSubmit flag, which defaults to
 * true when the caller omits it.
 */
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Commands
{
    public class UpdateTimeslipCommand : IEvent
    {
        public TimeslipSummary Timeslip;
        public bool ShouldSubmit;

        public UpdateTimeslipCommand(TimeslipSummary timeslip, bool shouldSubmit = true)
        {
            Timeslip = timeslip;
            ShouldSubmit = shouldSubmit;
        }
    }
}
