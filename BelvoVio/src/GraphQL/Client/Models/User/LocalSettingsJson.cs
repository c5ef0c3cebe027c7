using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    /// <summary>
    /// A JSON text that can be sent back through UpdateSettingsMutation.
    /// </summary>
    public class LocalSettingsJson : GraphObject
    {
        // returns a Json string to be used on mutation
        public string SettingsJson { get; set; }
    }
}
