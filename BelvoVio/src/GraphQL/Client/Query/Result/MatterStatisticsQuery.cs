/*
 * Query for matter timesheet statistics over a date range. A null end date is replaced by the
 * start date, giving a one-day range, and the parameterless constructor adds no variables.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;
using System;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class MatterStatisticsQuery : GraphQuery
    {
        public MatterStatisticsQuery() { }

        public MatterStatisticsQuery(DateTime startDate, DateTime? endDate)
        {
            AddVariables(new StartEndDateVariables { StartDate = startDate, EndDate = endDate ?? startDate });
        }

        [GraphVariables(typeof(StartEndDateVariables))]
        public MatterTimesheetStatistics MatterTimesheetStatistics { get; set; }

    }
}
