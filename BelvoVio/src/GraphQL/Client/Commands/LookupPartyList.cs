/*
 * Party lookup request holding a type and a text filter; text that IsNullOrWhitespace reports as
 * blank is stored as null.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Commands
{
	public class LookupPartyList
	{
	    public string Filter { get; set; }
	    public FilterOptionsType Type { get; set; }


        public LookupPartyList(string filter, FilterOptionsType type)
	    {
            Type = type;
            Filter = filter.IsNullOrWhitespace() ? null : filter;
        }
	}
}
