/*
 * Wraps a single Symbol string; SettingsResponse holds one in its CurrencySymbol property.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    public class CurrencySymbol : GraphObject
    {
        public string Symbol { get; set; }
    }
}
