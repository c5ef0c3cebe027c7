/*
 * Turns a LocalSettings object into compact JSON and attaches it, with the app version as AppType,
 * as Variables; the result is a plain bool, UpdateLocalSettings.
 */
using System;

using AppConst = BelvoVio.AppConst;

using Newtonsoft.Json;

using BelvoVio.GraphQL.Client.Models.User;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Mutation
{
    public class UpdateSettingsMutation : GraphMutation
    {

        public UpdateSettingsMutation()
        {

        }

        public UpdateSettingsMutation(LocalSettings settings)
        {
            // Null properties are left out, e.g. setting only UnitsPerHour = "10" gives
            // {"UnitsPerHour":"10"}; newlines and tabs then become spaces, and each pair of spaces
            // becomes one in a single pass, so four spaces end as two, inside values too.
            var variables = new Variables
            {
                AppType = AppConst.AppVersion.ToString(),
                SettingsJson = JsonConvert.SerializeObject(settings, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore})
                    .Replace("\n"," ")
                    .Replace("\t"," ")
                    .Replace("  "," ")
            };
            
            AddVariables(variables);
        }
            
        [GraphVariables(typeof(Variables))] public bool UpdateLocalSettings { get; set; }

        public class Variables : GenericParams
		{
			public string SettingsJson { get; set; }
            public string AppType { get; set; }
        }
	}
}
