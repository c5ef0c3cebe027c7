/*
 * Extends GraphQuery with one settable property, Options, holding a SettingsResponse.
 */
using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Settings
{
    public class SettingsQuery : GraphQuery
    {
        public SettingsResponse Options { get; set; }
    }
}
