/*
 * A DefaultNarrative that also carries a Text and its TextDate.
 */
using System;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class RecentNarrative : DefaultNarrative
    {
        public string Text { get; set; }
        public DateTime TextDate { get; set; }
    }
}
