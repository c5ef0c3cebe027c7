/*
 * An event message carrying a timeslip summary and a ShouldSubmit flag, which defaults to true
 * when the constructor is called without it.
 */
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.GraphQL.Client.Query.Commands
{
   public class CreateTimeslipCommand : IEvent
   {
      public CreateTimeslipCommand(TimeslipSummary timeslip, bool shouldSubmit = true)
      {
         Timeslip = timeslip;
         ShouldSubmit = shouldSubmit;
      }

      public TimeslipSummary Timeslip;
      public bool ShouldSubmit;
   }
}
