using System;
using System.Globalization;
using MelnoMex.Interfaces.Client.Configuration;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Settings kept in a provider, each read with the default it falls back to while nothing is
    /// stored. Without a provider the values live in memory.
    /// </summary>
    public class ConfigurationWithDefaults
    {
        protected readonly IConfigurationProvider _provider;

        public ConfigurationWithDefaults(IConfigurationProvider provider)
        {
            _provider = provider ?? new InMemoryConfigurationProvider();
        }

        /// <summary>
        /// The stored text, or the default written as invariant text (null stays null).
        /// </summary>
        public string Get(string key, object defaultValue)
        {
            var stored = _provider.Get(key);
            if (stored != null) return stored;

            return defaultValue == null ? null : Convert.ToString(defaultValue, CultureInfo.InvariantCulture);
        }

        public virtual void Set(string key, string value)
        {
            _provider.Set(key, value);
        }
    }
}
