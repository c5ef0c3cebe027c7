/*
 * Plain settable holder for a previously entered narrative, with the entering ID and two optional
 * timestamps.
 */
using System;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public class RvRecentTimeslipNarrative
    {
        public int NameID { get; set; }
        public int? EnteredBy { get; set; }
        public string Text { get; set; }
        public DateTime? TextDate { get; set; }
        public DateTime? LastUpdate { get; set; }
    }
}
