/*
 * One dated item on a matter, linked to it by MatterId. MatterDate, CompletedDate and DueDate are
 * each nullable, so any of them may be absent.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// A single dated item on a matter.
    /// </summary>
    public class MatterDateEntry : GraphObject
    {
        public int MatterId { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public DateTime? MatterDate { get; set; }

        public DateTime? CompletedDate { get; set; }

        public DateTime? DueDate { get; set; }

        /// <summary>
        /// This flag is stored on its own and is not derived from CompletedDate.
        /// </summary>
        public bool Completed { get; set; }

        public double SortOrder { get; set; }
    }
}
