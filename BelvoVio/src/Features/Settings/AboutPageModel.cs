/*
 * Builds the bindable state for an About screen. The constructor fills display strings for the app
 * name, version, device OS, user, tenant, popup padding and server label. Each value goes through
 * a private setter that raises a change notification only when the value differs. The server label
 * comes from matching the GraphQL client's access URL against three known endpoints. Show then
 * assigns the commands that close the page and save telemetry consent, and returns an empty
 * disposable, so it leaves nothing to tear down.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Input;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.BelvoVio.Domain.Client.Services;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Branding;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client;
using Xamarin.Forms;
using Plugin.DeviceInfo;

namespace BelvoVio.Features.Settings
{
    public class AboutPageModel : RxnViewModel
    {
        string _version;

        public string Version
        {
            get => _version;
            private set
            {
                // This guard stops redundant notifications: setting the same version text twice
                // notifies bindings only once.
                if (string.Equals(_version, value)) return;
                _version = value;
                OnPropertyChanged();
            }
        }

        string _os;

        public string OS
        {
            get => _os;
            private set
            {
                if (string.Equals(_os, value)) return;
                _os = value;
                OnPropertyChanged();
            }
        }

        string _userName;

        public string UserName
        {
            get => _userName;
            private set
            {
                if (string.Equals(_userName, value)) return;
                _userName = value;
                OnPropertyChanged();
            }
        }

        string _tenant;

        public string Tenant
        {
            get => _tenant;
            private set
            {
                if (string.Equals(_tenant, value)) return;
                _tenant = value;
                OnPropertyChanged();
            }
        }

        string _appname;

        public string AppName
        {
            get => _appname;
            private set
            {
                if (string.Equals(_appname, value)) return;
                _appname = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This is true for any label other than "Prod", including "Test", "Unknown Server" and
        /// null before the constructor runs. It has no setter, so it relies on the Server setter to
        /// announce its changes.
        /// </summary>
        public bool ShowServer => Server != "Prod";

        string _server;

        public string Server
        {
            get => _server;
            set
            {
                if (string.Equals(_server, value)) return;
                _server = value;
                // ShowServer is raised together with Server because it is derived from Server and
                // cannot notify bindings by itself.
                OnPropertyChanged("ShowServer");
                OnPropertyChanged();
            }
        }

        ICommand _doneCommand;

        public ICommand DoneCommand
        {
            get => _doneCommand;
            private set
            {
                if (Equals(_doneCommand, value)) return;
                _doneCommand = value;
                OnPropertyChanged();
            }
        }

        ICommand _TelemetryCommand;

        public ICommand TelemetryCommand
        {
            get => _TelemetryCommand;
            private set
            {
                if (Equals(_TelemetryCommand, value)) return;
                _TelemetryCommand = value;
                OnPropertyChanged();
            }
        }

        Thickness _popupPadding;
        public Thickness PopupPadding
        {
            get => _popupPadding;
            private set
            {
                // Thickness is a struct, so == compares the four edge values rather than
                // references.
                if (_popupPadding == value) return;
                _popupPadding = value;
                OnPropertyChanged();
            }
        }

        public AboutPageModel(AppController app, INavigationService<IRxnPageModel> nav, IDevice device, IAppBrand brand) : base(app, nav)
        {
            PageTitle = "About";
            AppName = brand.AppName;
            Version = "Version {0}".FormatWith(device.GetVersion());
            // On Windows only the platform name is shown. Elsewhere the text joins model, platform
            // and OS version; for example, model "X" on iOS version 15 gives "X – iOS 15".
            OS = Device.OS == TargetPlatform.Windows ? "Windows" : "{0} – {1} {2}".FormatWith(CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Platform.ToString(), CrossDeviceInfo.Current.Version);
            UserName = "User – {0}".FormatWith(app.User.UserName);
            Tenant = "Tenant – {0}".FormatWith(app.User.TenantId);
            PopupPadding = AppConst.PopupPadding;
            var url = GraphClient.Instance.GetAccessUrl();
            
            // A null URL and any URL that matches none of the three known endpoints both end as
            // "Unknown Server", which leaves ShowServer true.
            if (url != null)
            {
                switch (url)
                {
                    case "https://api.prod-server.example":
                        Server = "Prod";
                        break;
                    case "https://test-server.example:8080":
                        Server = "Test";
                        break;
                    case "https://dev-server.example:8080":
                        Server = "Dev";
                        break;
                    default:
                        Server = "Unknown Server";
                        break;
                }
            }
            else
            {
                Server = "Unknown Server";
            }

            // Show assigns DoneCommand again, so the command bound after Show is the one that
            // takes effect.
            DoneCommand = _publish.OnExecute(s => _nav.Pop());
        }
        
        public override IDisposable Show()
        {
            DoneCommand = _publish.OnExecute(_nav.Pop());
            // Built here rather than in the constructor, where _publish is not yet set. Consent is
            // saved as true on every execution; the returned alert confirms receipt to the user.
            TelemetryCommand = _publish.OnExecute(s =>
            {
                _app.User.SaveTelemetry(true);
                return new DialogAlert("Thanks, we have received your information", null, null);
            });
            // Show subscribes to nothing that needs releasing, so disposing the result does
            // nothing.
            return Disposable.Empty;
        }
    }
}
