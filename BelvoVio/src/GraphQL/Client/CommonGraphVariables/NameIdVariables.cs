/*
 * GraphQL variable set holding one name id, used by queries keyed on a party.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.CommonGraphVariables
{
    public class NameIdVariables : GenericParams
	{
		public int NameId { get; set; }
	}
}
