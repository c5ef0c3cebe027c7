/*
 * Adapts a configuration provider to the string dictionary interface by forwarding the key-based
 * members to its Get and Set, so no values are held locally. The pair-based members, enumeration
 * and TryGetValue throw NotImplementedException. Count, IsReadOnly, Keys and Values are
 * independent auto-properties unrelated to the provider.
 */
using System.Collections;
using System.Collections.Generic;
using MelnoMex.Interfaces.Client.Configuration;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class SettingsCache : IDictionary<string, string>
    {
        readonly IConfigurationProvider _provider;

        public SettingsCache(IConfigurationProvider provider)
        {
            _provider = provider;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            throw new System.NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(KeyValuePair<string, string> item)
        {
            throw new System.NotImplementedException();
        }

        public void Clear()
        {
            throw new System.NotImplementedException();
        }

        public bool Contains(KeyValuePair<string, string> item)
        {
            throw new System.NotImplementedException();
        }

        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            throw new System.NotImplementedException();
        }

        public bool Remove(KeyValuePair<string, string> item)
        {
            throw new System.NotImplementedException();
        }

        public int Count { get; set; }
        public bool IsReadOnly { get; set; }
        public void Add(string key, string value)
        {
            // Unlike Dictionary.Add, this simply overwrites an existing key instead of throwing.
            _provider.Set(key, value);
        }

        public bool ContainsKey(string key)
        {
            // A key stored with a null value counts as absent.
            return _provider.Get(key) != null;
        }

        public bool Remove(string key)
        {
            // Removal stores null, which ContainsKey then reports as absent; it returns true even
            // for a key that was never set.
            _provider.Set(key,null);
            return true;
        }

        public bool TryGetValue(string key, out string value)
        {
            throw new System.NotImplementedException();
        }

        public string this[string key]
        {
            // Reads go straight to the provider, so a missing key gives whatever Get returns
            // instead of a KeyNotFoundException.
            get { return _provider.Get(key);}
            set { _provider.Set(key, value);}
        }

        public ICollection<string> Keys { get; set; }
        public ICollection<string> Values { get; set; }
    }
}
