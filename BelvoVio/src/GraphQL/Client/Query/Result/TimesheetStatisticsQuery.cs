/*
 * Query for timesheet statistics over a date range. A null end date is replaced by the start date,
 * giving a one-day range, and the parameterless constructor adds no variables.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;
using System;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class TimesheetStatisticsQuery : GraphQuery
    {
        public TimesheetStatisticsQuery() { }

        public TimesheetStatisticsQuery(DateTime startDate, DateTime? endDate)
        {
            AddVariables(new StartEndDateVariables { StartDate = startDate, EndDate = endDate ?? startDate });
        }

        [GraphVariables(typeof(StartEndDateVariables))]
        public TimesheetStatisticsList TimesheetStatistics { get; set; }

    }
}
