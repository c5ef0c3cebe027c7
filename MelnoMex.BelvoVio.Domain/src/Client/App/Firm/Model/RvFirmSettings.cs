/*
 * Firm settings backed by a configuration provider, exposed both as typed properties and as a
 * stream that re-emits this instance after every Set. Because the stream is a BehaviorSubject, new
 * subscribers get the current instance straight away.
 */
using System;
using MelnoMex.Interfaces.Client.Configuration;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.Interfaces.Client.Extensions;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Client.App;

namespace MelnoMex.BelvoVio.Domain.Client.App.Firm.Model
{
    public class RvFirmSettings : RvSettings
    {
        private ISubject<RvFirmSettings> _stream;

        public IObservable<RvFirmSettings> Stream
        {
            get { return _stream; }
        }

        public RvFirmSettings(IConfigurationProvider provider) : base(provider)
        {
            _stream = new BehaviorSubject<RvFirmSettings>(this);
        }

        public override void Set(string key, string value)
        {
            base.Set(key, value);
            _stream.OnNext(this);
        }
         
        [SettingName(Name = "Currency Symbol")]
        public string CurrencySymbol { get { return Get("Currency Symbol", "$"); } set { Set("Currency Symbol", value); } }

        [SettingName(Name = "Source System")]
        public int SourceSystem { get { return Get("Source System", "0").AsInt(); } }

        [SettingName(Name = "Menu Buttons")]
        public MenuButton[] MenuButtons { get { return Get("Menu Buttons", null).FromJson<MenuButton[]>(); } set { Set("Menu Buttons", value.ToJson()); } }
    }
}
