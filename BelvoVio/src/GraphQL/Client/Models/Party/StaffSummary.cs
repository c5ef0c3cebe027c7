/*
 * A short staff row: an Id, name parts, and a FormattedName that is stored separately rather than
 * built from them.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class StaffSummary : GraphObject
    {
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string FormattedName { get; set; }
    }
}
