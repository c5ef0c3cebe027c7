/*
 * Defines the two result events of a timesheet operation: the success event carries the resulting
 * TimeslipSummary and the error event carries a message. Both implement IAction and IEvent, and
 * their properties stay settable after construction.
 */
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.Features.Timesheet
{

    public class TimesheetSuccessAction : IAction,IEvent
    {
        public TimeslipSummary Timeslip { get; set; }

        public TimesheetSuccessAction(TimeslipSummary timeslip)
        {
            Timeslip = timeslip;
        }
    }

    public class TimesheetErrorAction : IAction,IEvent
    {
        public string ErrorMessage { get; set; }

        public TimesheetErrorAction(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
