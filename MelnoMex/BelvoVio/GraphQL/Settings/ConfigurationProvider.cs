using System.Collections.Generic;
using System.IO;
using MelnoMex.Interfaces.Client.Configuration;
using Newtonsoft.Json;

namespace BelvoVio.GraphQL.Settings
{
    /// <summary>
    /// The app's own settings store (tokens, user name, server URL, local settings). Made with a
    /// file path, it loads that file and saves every change to it, so values outlive the app;
    /// without one, values live in memory only.
    /// </summary>
    public class ConfigurationProvider : IConfigurationProvider
    {
        private readonly Dictionary<string, string> _values;
        private readonly string _filePath;
        private readonly object _gate = new object();

        public ConfigurationProvider()
        {
            _values = new Dictionary<string, string>();
        }

        public ConfigurationProvider(string filePath)
        {
            _filePath = filePath;
            _values = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        public string Get(string name)
        {
            lock (_gate)
            {
                return _values.TryGetValue(name, out var value) ? value : null;
            }
        }

        public void Set(string name, string value)
        {
            lock (_gate)
            {
                _values[name] = value;
                Save();
            }
        }

        /// <summary>
        /// Forgets every value.
        /// </summary>
        public void ClearSettings()
        {
            lock (_gate)
            {
                _values.Clear();
                Save();
            }
        }

        private void Save()
        {
            if (_filePath == null) return;

            var folder = Path.GetDirectoryName(_filePath);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            File.WriteAllText(_filePath, JsonConvert.SerializeObject(_values));
        }
    }
}
