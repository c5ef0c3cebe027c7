/*
 * Turns a settings object into an array of name, value and override flags by reflecting over its
 * public properties. The metadata that comes out is the same kind that
 * ValidateReturnedSettingsMeta checks for exceptions. The helper for IsRequiredSetting parses text
 * into that enum.
 */
using System;
using System.Reflection;
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.BelvoVio.Client.App;
using System.Linq;
using MelnoMex.BelvoVio.Domain.Client.Configuration;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public static class SettingsExtensions
    {
        public static SettingMeta[] AsMeta<T>(this T settings) where T : RvSettings
        {
            // GetProperties works on the runtime type, so it also includes inherited public
            // properties such as Stream, along with those of the subclass.
            return settings.GetType().GetProperties()
                .Select(p =>
                        {
                            // The name from SettingName wins, so ShowClientFinancials is reported
                            // as "Client Financials".
                            var name = p.GetCustomAttribute<SettingName>(false) == null
                                       ? p.Name
                                       : p.GetCustomAttribute<SettingName>(false).Name;
                            try
                            {
                                var value = settings.GetProperty(p.Name);
                                // Reads attributes from the runtime type. CanOverride
                                // is true unless the property has NoOverride.
                                var canOverride = !settings.GetType().HasAttribute<NoOverride>(p.Name);
                                // Property types whose full name contains "MelnoMex" and that are
                                // not enums are written as JSON. Other values use ToString, so a
                                // bool becomes "True" and an int such as 50 becomes "50".
                                return new SettingMeta
                                {
                                    Name = name,
                                    Value = value == null
                                            ? null
                                            : p.PropertyType.GetTypeInfo().FullName.Contains("MelnoMex") &&
                                              !p.PropertyType.GetTypeInfo().IsEnum
                                              ? value.ToJson()
                                              : value.ToString(),
                                    CanOverride = canOverride
                                }; }
                            catch (Exception errEx)
                            {
                                // When reading a property fails, the entry is still kept, with a
                                // null value, CanOverride set to true and the exception text, so
                                // the failure can be reported later.
                                return new SettingMeta
                                {
                                    Name = name,
                                    Value = null,
                                    CanOverride = true,
                                    Exception = errEx.ToString()
                                };
                            }
                        }).ToArray();
        }

        public static IsRequiredSetting AsIsRequiredSetting(this string isRequired)
        {
            // Parsing ignores case, so "yes" and "YES" are the same. Text that names no member
            // makes Enum.Parse throw.
            return (IsRequiredSetting)Enum.Parse(typeof(IsRequiredSetting), isRequired, true);
        }

    }
}
