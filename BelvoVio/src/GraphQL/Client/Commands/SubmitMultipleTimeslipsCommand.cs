/*
 * Event payload carrying the ids of timeslips to submit as a batch; the sequence is kept by
 * reference, exactly as passed.
 */
using System.Collections.Generic;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.GraphQL.Client.Commands
{
    public class SubmitMultipleTimeslipsCommand : IEvent
    {
        public IEnumerable<int> TimeslipIds;

        public SubmitMultipleTimeslipsCommand(IEnumerable<int> timeslipIds)
        {
            TimeslipIds = timeslipIds;
        }
    }
}
