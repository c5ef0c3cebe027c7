/*
 * Staff lookup request holding only a text filter, which is stored as null when blank.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.Client.Commands
{
    public class LookupStaffList
    {
        public string Filter { get; set; }

        public LookupStaffList(string filter)
        {
            Filter = filter.IsNullOrWhitespace() ? null : filter;
        }
    }
}
