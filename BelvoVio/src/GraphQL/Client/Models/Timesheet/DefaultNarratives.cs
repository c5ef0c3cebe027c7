/*
 * Groups DefaultNarrative items in the Narratives sequence, which stays null until assigned.
 */
using System.Collections.Generic;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class DefaultNarratives : GraphObject
    {
        public IEnumerable<DefaultNarrative> Narratives { get; set; }
    }
}
