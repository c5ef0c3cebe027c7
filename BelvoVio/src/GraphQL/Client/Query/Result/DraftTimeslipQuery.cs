/*
 * Requests draftTimeslips, typed as TimeslipSummaryList, with no arguments.
 */
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Models.Timesheet;

namespace BelvoVio.GraphQL.Client.Query.Result
{
   public class DraftTimeslipQuery : GraphQuery
   {
      public TimeslipSummaryList DraftTimeslips { get; set; }
   }
}
