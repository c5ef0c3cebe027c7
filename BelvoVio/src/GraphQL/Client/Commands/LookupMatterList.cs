/*
 * Matter lookup request holding type and status filters, optional free text and an optional name
 * id; the defaults are Recent and Current, and blank text is stored as null.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Commands
{
	public class LookupMatterList
	{
	    public string Filter { get; set; }
	    public FilterOptionsType Type { get; set; }
	    public FilterOptionsStatus Status { get; set; }
	    public int? NameId { get; set; }

	    public LookupMatterList(FilterOptionsType type = FilterOptionsType.Recent, FilterOptionsStatus status = FilterOptionsStatus.Current, string filter = null, int? nameId = null)
	    {
	        Type = type;
	        Filter = filter.IsNullOrWhitespace() ? null : filter;
	        Status = status;
	        NameId = nameId;
	    }
	}
}
