/*
 * Query for one page of staff summaries, filtered by text.
 */
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class StaffListQuery : GraphQuery
	{
		public StaffListQuery() { }
		public StaffListQuery(int index, int pageSize, string filter)
		{
			// ListVariables takes the filter first, then index and page size, so the arguments are
			// reordered here.
			AddVariables(new ListVariables(filter, index, pageSize));
		}

		[GraphVariables(typeof(ListVariables))] public StaffSummaryList StaffSummaryList { get; set; }
	}
}
