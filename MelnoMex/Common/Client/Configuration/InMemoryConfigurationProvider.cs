using System.Collections.Concurrent;
using MelnoMex.Interfaces.Client.Configuration;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// Settings held in memory for the life of the app; setting null forgets a key.
    /// </summary>
    public class InMemoryConfigurationProvider : IConfigurationProvider
    {
        private readonly ConcurrentDictionary<string, string> _values = new ConcurrentDictionary<string, string>();

        public string Get(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        public void Set(string key, string value)
        {
            if (value == null)
            {
                string removed;
                _values.TryRemove(key, out removed);
                return;
            }

            _values[key] = value;
        }
    }
}
