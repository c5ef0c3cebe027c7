/*
 * Carries date rows for a matter. RvMatter.ApplyResult turns each rrl_MatterDatesResult into an
 * agenda, dating it CompletedDate or DueDate depending on Completed, and marks it system critical
 * when Type is "Critical Date".
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class rrl_MatterCriticalDatesResult
    {
        public string Description { get; set; }
        public DateTime CompletedDate { get; set; }
        public DateTime DueDate { get; set; }
        public bool Completed { get; set; }
        public float SortOrder { get; set; }
    }

    public class rrl_MatterDatesResult
    {
        public string Description { get; set; }
        public string Type { get; set; }
        public DateTime CompletedDate { get; set; }
        public DateTime DueDate { get; set; }
        public bool Completed { get; set; }
        public bool HasViewed { get; set; }
        public float SortOrder { get; set; }
    }
}
