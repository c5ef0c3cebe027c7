/*
 * Fragment of MatterListQuery that requests a page of matter lookups. Its Variables add type and
 * status filters to the shared list variables, and the GraphVariables attribute ties them to
 * MatterLookupList.
 */
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Query.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class MatterListFragment : QueryFragment<MatterListQuery>
	{
		public class Variables : ListVariables
		{
			/// <summary>
			/// The base constructor takes the filter first, then index and page size, unlike the
			/// order of this constructor's parameters.
			/// </summary>
			public Variables(int index, int pageSize, string filter, FilterOptionsType type, FilterOptionsStatus status) : base(filter, index, pageSize)
			{
				TypeFilter = type;
				StatusFilter = status;
			}

			public FilterOptionsType TypeFilter { get; set; }
			public FilterOptionsStatus StatusFilter { get; set; }
		}

		public MatterListFragment() { }
		public MatterListFragment(int index, int pageSize, string filter, FilterOptionsType type, FilterOptionsStatus status)
		{
			AddVariables(new Variables(index, pageSize, filter, type, status) { StatusFilter = status, TypeFilter = type });
		}

		[GraphVariables(typeof(Variables))] public MatterSummaryListFragment MatterLookupList { get; set; }
	}
}
