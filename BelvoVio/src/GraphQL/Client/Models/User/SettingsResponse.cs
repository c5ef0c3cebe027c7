/*
 * Bundles PhoneSettings, CurrencySymbol and LocalPhoneSettings; the constructor always attaches
 * Variables whose AppType is the text of AppConst.AppVersion, and LocalPhoneSettings is tied to
 * that Variables type.
 */
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.User
{
    public class SettingsResponse : GraphObject
    {
        public Settings PhoneSettings { get; set; }
        public CurrencySymbol CurrencySymbol { get; set; }

        [GraphVariables(typeof(Variables))] public LocalSettingsJson LocalPhoneSettings { get; set; }

        public SettingsResponse()
        {
            AddVariables(new Variables
            {
                AppType = AppConst.AppVersion.ToString()
            });
        }

        public class Variables : GenericParams
        {
            public string AppType { get; set; }
        }
    }
}
