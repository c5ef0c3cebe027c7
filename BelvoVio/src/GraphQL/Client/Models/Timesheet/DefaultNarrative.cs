/*
 * A single narrative text in StringValue; RecentNarrative extends it with Text and TextDate.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class DefaultNarrative : GraphObject
    {
        public string StringValue { get; set; }
	}
}
