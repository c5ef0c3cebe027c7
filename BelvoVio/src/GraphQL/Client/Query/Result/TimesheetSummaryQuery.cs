/*
 * Query for timesheet summaries over a date range. A null end date becomes the start date, so a
 * single day is requested, and the parameterless constructor adds no variables.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;
using System;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class TimesheetSummaryQuery : GraphQuery
    {
        public TimesheetSummaryQuery() { }

        public TimesheetSummaryQuery(DateTime startDate, DateTime? endDate)
        {
            AddVariables(new StartEndDateVariables { StartDate = startDate, EndDate = endDate ?? startDate });
        }

        [GraphVariables(typeof(StartEndDateVariables))]
        public TimesheetSummaries TimesheetSummary { get; set; }

    }
}
