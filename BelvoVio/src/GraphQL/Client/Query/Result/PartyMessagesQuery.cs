/*
 * Fragment of PartyMasterQuery that fetches messages for one party by name id. Its result
 * container has an individual variant and an organisation variant as union members, both of the
 * same fragment type.
 */
using BelvoVio.GraphQL.Client.CommonGraphVariables;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Query.Result
{
    public class PartyMessagesContainer : GraphQuery
    {
	    [UnionMember]
	    public PartyMessageFragment Individual { get; set; }

	    [UnionMember]
	    public PartyMessageFragment Organisation { get; set; }

	    /// <summary>
	    /// Reports which union member the server returned, so readers know whether Individual or
	    /// Organisation holds the data.
	    /// </summary>
	    public string __typename { get; set; }
    }

	public class PartyMessagesQuery : QueryFragment<PartyMasterQuery>
	{
		public PartyMessagesQuery() { }
		public PartyMessagesQuery(int nameId)
		{
			AddVariables(new NameIdVariables { NameId = nameId });
		}

		[GraphVariables(typeof(NameIdVariables))] public PartyMessagesContainer Partydetails { get; set; }
	}
}
