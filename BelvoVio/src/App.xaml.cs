/*
 * Hosts the app: it builds an Autofac container from fixed common and theme modules plus the
 * caller's modules, publishes an AppLaunched event, resolves the OS bridge and fills the
 * application resources from theme objects. The static Initialise entry point prepares the local
 * database and a settings provider, then constructs the app with a hook that registers those
 * settings. Resume and sleep are forwarded to the OS bridge once it exists, and IFormsApp is
 * satisfied by passing through to the base Application members.
 */
using BelvoVio.Features.Authentication;
using BelvoVio.Features.Composition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BelvoVio.GraphQL.Settings;
using System.Threading.Tasks;

using Xamarin.Forms;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.CompositionServices;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Common.Client.Events;
using Autofac;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Autofac.Core;
using MelnoMex.BelvoVio.Domain.Client.Services;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.Features;
using BelvoVio.Features.Search;
using MelnoMex.BelvoVio.Client;
using System.Reactive.PlatformServices;
using System.Reflection;
using BelvoVio.Controls;

namespace BelvoVio
{
    public partial class App : Application, IFormsApp
    {
        /// <summary>
        /// Stays null until container setup resolves it, which is why the lifecycle overrides check
        /// it before use.
        /// </summary>
        IAppToOsBridge _osBridge;

        private BelvoVioClientContainer _container;
        public BelvoVioClientContainer Container
        {
            get { return _container; }
            set
            {
                // The static Equals tolerates a null current value, and an unchanged value raises
                // no PropertyChanged.
                if (Equals(_container, value)) return;
                _container = value;
                this.OnPropertyChanged();
            }
        }

        public App(params Autofac.Core.IModule[] extensionModules)
        {
            InitializeComponent();
            // Applies to JsonConvert calls that rely on default settings, so null members are
            // written out rather than dropped.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Include
            };

            // Container setup runs through the UI scheduler and any exception is logged and
            // rethrown, so a failed step is not hidden behind a half-initialised app.
            RxRvApp.UIScheduler.Run(() =>
            {
                try
                {
                    // The order matters: publishing, resolving the bridge and loading themes all
                    // read Container, so it must be assigned first.
                    Container = BuildContainer(extensionModules);
                    Container.GetEventManager().Publish(new AppLaunched());
                    _osBridge = Container.Container.Resolve<IAppToOsBridge>();
                    LoadThemesIntoResources();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                    throw;

                }
            });
            MainPage = new SplashPage();
        }


        /// <summary>
        /// Starts the app on a host: the local database and the stored settings in the host's data
        /// folder, the host's server URL (when it names one) as the app's server URL, then the app
        /// with the platform's services, the host's own registrations and the app's modules.
        /// </summary>
        public static void Initialise(AppHost host, IModule platformModule, Func<ContainerBuilder, ContainerBuilder> configureBuilder)
        {
            var edition = host.EditionModule();
            // The brand module is replaced only when the host supplies an edition; otherwise the
            // existing AppBrand.Module stays.
            if (edition != null) Features.Branding.AppBrand.Module = edition;
            LocalDb.Init(Path.Combine(host.DataFolder, "BelvoVio.db3"));
            var settings = new ConfigurationProvider(Path.Combine(host.DataFolder, "settings.json"));
            // An empty or null host URL leaves any AccessUrl already stored in settings.json
            // untouched.
            if (!string.IsNullOrEmpty(host.ServerUrl)) settings.Set("AccessUrl", host.ServerUrl);
            // Final module order is XamarinCommonClientModule, ThemeModule, the platform module,
            // BelvoVioConnectModule, then this hook. The settings instance is registered before
            // configureBuilder runs.
            new App(platformModule, new BelvoVioConnectModule(), new BuilderHook(cb => { cb.RegisterInstance(settings); return configureBuilder(cb); }));
        }

        /// <summary>
        /// Wraps a builder delegate as an Autofac module so it can be passed alongside ordinary
        /// modules.
        /// </summary>
        class BuilderHook : Autofac.Module
        {
            readonly Func<ContainerBuilder, ContainerBuilder> _hook;

            public BuilderHook(Func<ContainerBuilder, ContainerBuilder> hook) { _hook = hook; }

            /// <summary>
            /// The builder returned by the delegate is discarded; only its registrations on cb take
            /// effect.
            /// </summary>
            protected override void Load(ContainerBuilder cb) { _hook(cb); }
        }

        private BelvoVioClientContainer BuildContainer(params Autofac.Core.IModule[] modules)
        {
            var modulesToLoad = new IModule[] { new XamarinCommonClientModule(this), new ThemeModule() }.Concat(modules).ToArray();
            return BelvoVioXamarinClient.Create(modulesToLoad);
        }

        private void LoadThemesIntoResources()
        {
            // Resources can be null when the XAML declares none, and every Add below needs a
            // dictionary.
            if (Resources == null)
            {
                Resources = new ResourceDictionary();
            }

            //add an instance of the theme to each
            var theme = Container.Container.Resolve<IAppTheme>();
            var type = theme.GetType();
            // Each readable property of the resolved theme becomes a resource keyed by its
            // property name. Keys must stay unique across both passes, since
            // ResourceDictionary.Add throws on a duplicate key.
            foreach (var prop in type.GetRuntimeProperties())
            {
                if (prop.CanRead)
                {
                    var val = prop.GetValue(theme, null);
                    Resources.Add(prop.Name, val);
                }
            }

            // A keyless Style is implicit and applies to every Frame; shadows are on only when the
            // OS is Android.
            Resources.Add(new Style(typeof(Frame))
            {
                Setters = {
                    new Setter
                    {
                        Property = Frame.HasShadowProperty,
                        Value = Device.OS == TargetPlatform.Android
                    }
                }
            });
            // OnPlatform takes iOS, Android and Windows Phone values in that order; the Android
            // value uses the file#family form for an embedded font.
            Resources.Add(new Style(typeof(Label))
            {
                Setters = {
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = Device.OnPlatform("Montserrat-Regular",
                                                    "Montserrat-Regular.ttf#Montserrat-Regular",
                                                    "Montserrat-Regular")
                    },
                    new Setter
                    {
                      Property = Label.FontSizeProperty,
                      Value = 14
                    }
                }
            });

            // Implicit styles match the exact target type only, so the Label style above does not
            // reach this subclass. Font size is not set here.
            Resources.Add(new Style(typeof(LabelWithMaxLines))
            {
                Setters = {
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = Device.OnPlatform("Montserrat-Regular",
                                                    "Montserrat-Regular.ttf#Montserrat-Regular",
                                                    "Montserrat-Regular")
                    }
                }
            });
            // A fresh AppTheme instance is used here, separate from the theme resolved from the
            // container.
            var appTheme = new AppTheme();

            foreach (var prop in appTheme.GetType().GetRuntimeProperties())
            {
                if (prop.CanRead)
                {
                    var val = prop.GetValue(appTheme, null);
                    if (val != null)
                    {
                        // For these two types each readable nested property is also flattened into
                        // its own key. For example, property X with nested property Y gives the
                        // key "X.Y".
                        if (prop.PropertyType == typeof(FontAndColor) || prop.PropertyType == typeof(FontAndFBColor))
                        {
                            //load the properties of the font and color. 
                            foreach (var nestedProp in prop.PropertyType.GetRuntimeProperties())
                            {
                                if (nestedProp.CanRead)
                                {
                                    Resources.Add($"{prop.Name}.{nestedProp.Name}", nestedProp.GetValue(val));
                                }
                            }
                        }
                    }
                    //also load the entire value under the given name
                    Resources.Add(prop.Name, val);
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The bridge is null if container setup has not run or threw.
            if (_osBridge != null)
            {
                _osBridge.OnResume();
            }
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            if(_osBridge != null)
            {
                _osBridge.OnBackground();
            }
        }

        /// <summary>
        /// Explicit implementations expose the base Application members through IFormsApp without
        /// adding public members.
        /// </summary>
        Task IFormsApp.SavePropertiesAsync()
        {
            return base.SavePropertiesAsync();
        }

        IDictionary<string, object> IFormsApp.Properties
        {
            get { return base.Properties; }
        }
    }
}
