/*
 * Drives the settings screen: it builds a flat list of menu rows from every injected settings
 * provider and keeps the welcome-page switch in step with the app setting. Configure stores the
 * cfg and builds the list. Wake rebuilds the list from that stored cfg when the page becomes
 * active again. Show starts a subscription that writes each ShowWelcomePage change back as the
 * inverse HideWelcomePage flag, and the caller stops it by disposing the returned object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Menu;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Logging;
using Xamarin.Forms;

namespace BelvoVio.Features.Settings
{
    public class SettingsPageModel : RxnViewModel, IViewModelWithCfg<SettingsPageModel.Cfg>
    {
        public class Cfg : PropertiesBasedCfg
        {
            public object[] SettingsCfg { get; set; }
        }
        /// <summary>
        /// One row bound by the view. Thickness defaults to 40 and is set to 10 for separator rows
        /// in UpdateSettingsMenu.
        /// </summary>
        public class SettingsInfo
        {
            public string Name { get; set; }
            public ImageSource Icon { get; set; }
            public ICommand LaunchCommand { get; set; }
            public string Hint { get; set; }
            public int Thickness { get; set; } = 40;
            public bool IsSwitch { get; set; }
            public bool IsToggled { get; set; }

            public override string ToString()
            {
                return this.ToJson();
            }
        }

        private readonly IAppSettings[] _settingsProviders;
        private Cfg _cfg;

        public bool IsConnect => AppConst.AppVersion.IsConnect();

        private bool _showWelcomePage;
        public bool ShowWelcomePage
        {
            get { return _showWelcomePage; }
            set
            {
                if (_showWelcomePage == value) return;
                _showWelcomePage = value;
                OnPropertyChanged(nameof(ShowWelcomePage));
            }
        }

        private SettingsInfo[] _settings;
        public SettingsInfo[] Settings
        {
            get { return _settings; }
            private set
            {
                // Equals on arrays compares references, so every rebuilt array raises
                // PropertyChanged, even when its rows are the same.
                if (Equals(Settings, value)) return;
                _settings = value;
                OnPropertyChanged(nameof(Settings));
            }
        }

        public SettingsPageModel(GraphQL.App.AppController app, INavigationService<IRxnPageModel> nav, IAppSettings[] settingsProviders) : base(app, nav)
        {
            _settingsProviders = settingsProviders;
            PageTitle = "Settings";
            // The stored flag means hide, so it is inverted into the show-oriented property that
            // the view binds.
            ShowWelcomePage = !_app.Settings.HideWelcomePage;
        }

        public override IDisposable Show()
        {
            var cd = new CompositeDisposable();

            // Changes are saved only while this subscription lives, which is from Show until the
            // returned disposable is disposed.
            this.OnReactionTo(s => s.ShowWelcomePage).Do(s =>
            {
                this._app.Settings.HideWelcomePage = !this.ShowWelcomePage;
            }).Until(OnError).DisposedBy(cd);

            return cd;
        }

        public void Configure(Cfg cfg)
        {
            _cfg = cfg;
            UpdateSettingsMenu(cfg);
        }

        /// <summary>
        /// If Configure has not run yet, _cfg is null, and that null is passed to every provider.
        /// </summary>
        public override void Wake()
        {
            UpdateSettingsMenu(_cfg);
        }

        private void UpdateSettingsMenu(Cfg cfg)
        {
            var settings = new List<SettingsInfo>();

            foreach (var setting in _settingsProviders)
            {
                // Each provider gets its own TryCatch, so any failure handling covers only that
                // provider's rows.
                this.TryCatch(() =>
                {
                    // IsSwitch checks the exact type, so a subclass of MenuSwitch is not shown as
                    // a switch. Example: a provider that returns a separator and then a MenuSwitch
                    // yields two rows, with Thickness 10 and 40; the second row has IsSwitch true
                    // and its IsToggled copied. Each LaunchEvent becomes a command through
                    // _publish.OnExecute.
                    settings.AddRange(setting.SettingsForCfg(cfg).Select(s => new SettingsInfo()
                    {
                        Name = s.Name,
                        Icon = s.Icon,
                        LaunchCommand = _publish.OnExecute(s.LaunchEvent),
                        Hint = s.Hint,
                        IsSwitch = s.GetType() == typeof(MenuSwitch),
                        IsToggled = s.IsToggled,
                        Thickness = s.InfoType == MenuInfoType.Seperator ? 10 : 40
                    }));
                });

            }

            // Rows follow the order of the providers, and within each provider the order that
            // provider returned them in.
            Settings = settings.ToArray();
        }

        void OnShowWelcomePageChanged(object s)
        {
            // Uses the same inverse mapping as the subscription in Show.
            _app.Settings.HideWelcomePage = !ShowWelcomePage;
        }
    }
}
