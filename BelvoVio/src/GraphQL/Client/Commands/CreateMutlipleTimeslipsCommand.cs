/*
 * Event payload holding one timeslip summary with a start date, an end date and a ShouldSubmit
 * flag that defaults to true; the constructor stores the arguments without checking them.
 */
using System;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Commands
{
    public class CreateMutlipleTimeslipsCommand : IEvent
    {
        public TimeslipSummary Timeslip;
        public DateTime StartDate;
        public DateTime EndDate;
        public bool ShouldSubmit;

        public CreateMutlipleTimeslipsCommand(TimeslipSummary timeslip, DateTime startDate, DateTime endDate, bool shouldSubmit = true)
        {
            Timeslip = timeslip;
            ShouldSubmit = shouldSubmit;
            StartDate = startDate;
            EndDate = endDate;
        }
    }
}
