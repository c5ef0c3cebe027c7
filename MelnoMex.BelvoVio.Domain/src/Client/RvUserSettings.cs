/*
 * Holds the feature switches for each user as booleans stored as text. Any change is announced on
 * Stream in the same way as the client settings. The SettingName attributes give each setting a
 * display name equal to its storage key, and AsMeta reports settings under that name.
 */
using System;
using System.Reactive.Subjects;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Extensions;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public class RvUserSettings : RvSettings
    {
        private ISubject<RvUserSettings> _stream;
        public IObservable<RvUserSettings> Stream { get { return _stream; } }


        public RvUserSettings(IConfigurationProvider provider) : base(provider)
        {
            // The stream replays the current instance to each new subscriber.
            _stream = new BehaviorSubject<RvUserSettings>(this);
        }

        public override void Set(string key, string value)
        {
            // The value is stored first, so subscribers read it already changed.
            base.Set(key, value);
            _stream.OnNext(this);
        }

        [SettingName(Name = "Client Financials")]
        public Boolean ShowClientFinancials
        {
            // A missing key reads as "False", so this permission is off until it is set.
            get { return base.Get("Client Financials", false.ToString()).AsBool(); }
            set { Set("Client Financials", value.ToString()); }
        }

        [SettingName(Name="Import Data")]
        public Boolean CanImportData
		{
            get { return base.Get("Import Data", false.ToString()).AsBool(); }
            set { Set("Import Data", value.ToString()); }
		}

		[SettingName(Name="Import Documents")]
		public Boolean CanImportDocuments
		{
            get { return base.Get("Import Documents", false.ToString()).AsBool(); }
            set { Set("Import Documents", value.ToString()); }
		}

    }
}
