/*
 * One timesheet entry for a matter: matter and activity details, charge level, client, date,
 * start, end and worked times as TimeSpan, plus amount, units, note and sync status. Three getters
 * marked IgnoreInGraphQL turn those TimeSpans into whole minutes.
 */
using System;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class Timeslip : GraphObject
    {
        public int MatterId { get; set; }

        public string FileNumber { get; set; }

        public string MatterCategory { get; set; }

        public string MatterType { get; set; }

        public string Title { get; set; }

        public int ActivityId { get; set; }

        public string ActivityDescription { get; set; }

        public int ChargeLevelId { get; set; }

        public string ChargeLevelDescription { get; set; }

        public string Client { get; set; }

        public DateTime ItemDate { get; set; }

        public TimeSpan StartTime { get; set; }

        /// <summary>
        /// Casting TotalMinutes to int drops the fraction. For example, 9 h 30 m 45 s is 570.75
        /// minutes, which becomes 570.
        /// </summary>
        [IgnoreInGraphQL]
        public int StartTimeMins => (int) StartTime.TotalMinutes;

        public TimeSpan EndTime { get; set; }

        [IgnoreInGraphQL]
        public int EndTimeMins => (int) EndTime.TotalMinutes;

        /// <summary>
        /// Stored separately and not derived from EndTime minus StartTime.
        /// </summary>
        public TimeSpan TimeWorked { get; set; }

        [IgnoreInGraphQL]
        public int TimeWorkedMins => (int) TimeWorked.TotalMinutes;

        /// <summary>
        /// A double, unlike the decimal amounts in Financial.
        /// </summary>
        public double Amount { get; set; }

        public int Units { get; set; }

        public string Note { get; set; }

        public bool ShouldSync { get; set; }

        public bool IsIncomplete { get; set; }

        public int SyncErrorId { get; set; }

        public string SyncErrorDescription { get; set; }
    }
}
