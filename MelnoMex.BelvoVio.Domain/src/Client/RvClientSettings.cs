/*
 * Wraps a settings store with typed client properties and reports every change to subscribers.
 * Each setter goes through Set, which writes the value and then pushes this same instance on
 * Stream. Getters read back strings with defaults and convert them to bool or int where needed.
 * The password is passed through the injected encryptor on every write and read, so the store
 * holds only the encrypted form.
 */
using System;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.Interfaces.Client.Services;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public class RvClientSettings : RvSettings
    {
        private readonly IEncryptStuff _encryption;
        private ISubject<RvClientSettings> _stream;
        public IObservable<RvClientSettings> Stream { get { return _stream; } }

        /// <summary>
        /// Writing before OnNext means that subscribers reading properties inside their callbacks
        /// see the new value.
        /// </summary>
        public override void Set(string key, string value)
        {
            base.Set(key, value);
            _stream.OnNext(this);
        }

        public RvClientSettings(IConfigurationProvider provider, IEncryptStuff encryption)
            : base(provider)
        {
            _encryption = encryption;
            // Seeded with this instance, so a new subscriber gets the current settings at once,
            // before any change.
            _stream = new BehaviorSubject<RvClientSettings>(this);
        }

        public String Tenant
        {
            get { return Get("Tenant", string.Empty); }
            set { Set("Tenant", value); }
        }

        public String UserName
        {
            get { return Get("UserName", string.Empty); }
            set { Set("UserName", value); }
        }

        public String Password
        {
            // The stored text is the encrypted form, so it must be decrypted on every read.
            get { return _encryption.Decrypt(Get("Password", string.Empty)); }
            set { Set("Password", _encryption.Encrypt(value)); }
        }

        public Boolean SaveCredentials
        {
            // With nothing stored, the default "True" is parsed, so SaveCredentials is true.
            get { return Get("SaveCredentials", true.ToString()).AsBool(); }
            set { Set("SaveCredentials", value.ToString()); }
        }

        public String ServiceURL
        {
            get { return Get("ServiceURL", null); }
            set { Set("ServiceURL", value); }
        }

        public Int32 DefaultPageSize
        {
            // Falls back to 50 when the key is missing, and converts the stored text with AsInt.
            get { return Get("DefaultPageSize", 50).AsInt(); }
            set { Set("DefaultPageSize", value.ToString()); }
        }

        public String DefaultHomePage
        {
            get { return Get("DefaultHomePage", "Home"); }
            set { Set("DefaultHomePage", value); }
        }
    }
}
