/*
 * Sets up several app editions, each wired in by its own Autofac module. Each module's Load writes
 * the shared static theme slots through a theme Apply call and sets AppConst.AppVersion. It then
 * registers, as singletons under all their interfaces, a brand that supplies the logo and app
 * name, a page provider that picks the splash, login and main pages and builds the settings menu,
 * and in some editions an activity provider that streams activity buttons to the week-browser page
 * models. The page providers read AppController settings each time they are asked for a page, so a
 * changed setting takes effect on the next call. MainPageHasNav is only updated inside MainPage,
 * so read it after calling MainPage.
 */
using System.Linq;
using System.Reflection;
using System.Reactive.Linq;
using Autofac;
using MelnoMex.Common.Client.Reactive;

namespace BelvoVio.Features.Branding.BelvoVio {
    /// <summary>
    /// Page provider whose splash type and login page model come from the generic arguments, so
    /// subclasses fix them by closing the generics. The new() constraint on TSplash is what lets
    /// SplashPage build the page directly, without the resolver. SettingsForCfg is virtual and
    /// returns an empty menu here; subclasses override it to supply the edition's entries.
    /// </summary>
    public class ConfigurableAppPages<TSplash, TLoginModel> : global::BelvoVio.Features.Composition.IAppPages, global::BelvoVio.Features.Composition.IAppSettings where TSplash : Xamarin.Forms.Page, new() where TLoginModel : global::BelvoVio.Features.Navigation.Pages.IRxnPageModel {
        #region Fields and Properties

        /// <summary>
        /// Builds pages with their page models attached; every page this class returns except the
        /// splash page goes through it.
        /// </summary>
        private readonly global::BelvoVio.Features.Navigation.IResolvePages _resolver;
        /// <summary>
        /// Read for Settings.DefaultHomePage at each MainPage call, so the choice follows the
        /// current setting rather than the one in force at construction.
        /// </summary>
        private readonly global::BelvoVio.GraphQL.App.AppController _app;
        /// <summary>
        /// Stays false until MainPage runs. In this class every path through MainPage leaves it
        /// true.
        /// </summary>
        public bool MainPageHasNav { get; set; }

        #endregion

        #region Constructors

        public ConfigurableAppPages (global::BelvoVio.Features.Navigation.IResolvePages resolver, global::BelvoVio.GraphQL.App.AppController app)
        {
            _resolver = resolver;
            _app = app;
        }

        #endregion

        #region Functions

        /// <summary>
        /// The cfg argument is ignored, and each call allocates a new empty array, so callers get a
        /// non-null result that has no entries.
        /// </summary>
        public virtual global::BelvoVio.Features.Menu.IMenuInfo[] SettingsForCfg (global::BelvoVio.Features.Settings.SettingsPageModel.Cfg cfg)
        {
            return new global::BelvoVio.Features.Menu.IMenuInfo[0];
        }
        public Xamarin.Forms.Page SplashPage ()
        {
            return new TSplash();
        }

        public Xamarin.Forms.Page LoginPage ()
        {
            // Each call resolves a fresh page with its TLoginModel model through the resolver.
            return _resolver.ResolvePageWithModel<TLoginModel>();
        }

        /// <summary>
        /// Picks the home page from the settings string. The comparison is ordinal and
        /// case-sensitive, so "Timesheet" matches but "timesheet" or a null setting falls through
        /// to the MainPageModel page.
        /// </summary>
        public Xamarin.Forms.Page MainPage ()
        {
            MainPageHasNav = true;
            if (_app.Settings.DefaultHomePage == "Timesheet")
            {
                MainPageHasNav = true;
                // The timesheet list is resolved with a new default Cfg on every call, so no
                // filter or state carries over from an earlier main page.
                return _resolver.ResolvePageWithModel<global::BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel, global::BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel.Cfg>(new global::BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel.Cfg());
            }

            MainPageHasNav = true;
            return _resolver.ResolvePageWithModel<global::BelvoVio.Features.BelvoVio_Mobile.MainPageModel>();
        }

        #endregion
    }

    /// <summary>
    /// Closes the generic provider with the shared splash page and login model and adds the mobile
    /// edition's settings menu.
    /// </summary>
    public class BelvoVioAppPages : ConfigurableAppPages<global::BelvoVio.Features.Authentication.SplashPage, global::BelvoVio.Features.Authentication.LoginPageModel> {
        #region Fields and Properties

        /// <summary>
        /// Used only while building the menu. Each entry's LaunchEvent is whatever Push returns.
        /// </summary>
        private readonly global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> _nav;

        #endregion

        #region Constructors

        public BelvoVioAppPages (global::BelvoVio.Features.Navigation.IResolvePages resolver, global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> nav, global::BelvoVio.GraphQL.App.AppController app) : base(resolver, app)
        {
            _nav = nav;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns six entries: four navigation items, a separator and Logout. Every call runs
        /// _nav.Push four times while the array is built, so the launch events are created afresh
        /// for each menu rather than cached.
        /// </summary>
        public override global::BelvoVio.Features.Menu.IMenuInfo[] SettingsForCfg (global::BelvoVio.Features.Settings.SettingsPageModel.Cfg cfg)
        {
            // The array order is the display order the caller receives. Logout comes after the
            // separator and is the only entry with an icon; its launch event is a new
            // UserLoggingOut instance instead of a navigation push.
            return new global::BelvoVio.Features.Menu.IMenuInfo[]
            {
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Personalise Home Page", LaunchEvent = _nav.Push<global::BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages.MenuButtonSettingPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Options", LaunchEvent = _nav.Push<global::BelvoVio.Features.Timesheet.Settings.TimeRecordingSettingPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Change Password", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.ChangePasswordPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "About", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.AboutPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuItemSeperator(),
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Logout", Icon = Xamarin.Forms.ImageSource.FromFile("Logout.png"), LaunchEvent = new global::BelvoVio.Features.Authentication.UserLoggingOut() }
            };
        }

        #endregion
    }

    /// <summary>
    /// Holds a single Apply method that overwrites static theme slots on AppTheme and on the week
    /// summary theme. Because these slots are process-wide, the last Apply call wins. Every module
    /// in this namespace calls it before registering anything.
    /// </summary>
    public static class BelvoVioAppTheme {
        #region Functions

        public static void Apply ()
        {
            // The text colour, font name and grey are declared once and reused across several
            // slots, so changing one of them here restyles all of those slots together.
            var textColor = Xamarin.Forms.Color.FromHex("#565a5c");
            var fontName = "Montserrat-Light";
            var greyColor = Xamarin.Forms.Color.FromHex("#8c8c8c");

            // DefaultText must be assigned before Buttons further down, because Buttons copies
            // DefaultText.Font rather than building its own font.
            global::BelvoVio.Features.Composition.AppTheme.DefaultText = new global::BelvoVio.Features.Composition.FontAndColor { Font = Xamarin.Forms.Font.OfSize(fontName, 12), Color = textColor };
            // Title text is the only style here with white foreground on the grey background. The
            // header and info text below reverse that with the text colour on white.
            global::BelvoVio.Features.Composition.AppTheme.TitleText = new global::BelvoVio.Features.Composition.FontAndFBColor { Font = Xamarin.Forms.Font.OfSize(fontName, 30), Foreground = Xamarin.Forms.Color.White, Background = greyColor };
            global::BelvoVio.Features.Composition.AppTheme.HeaderText = new global::BelvoVio.Features.Composition.FontAndFBColor { Font = Xamarin.Forms.Font.OfSize(fontName, 18), Foreground = textColor, Background = Xamarin.Forms.Color.White };
            global::BelvoVio.Features.Composition.AppTheme.InfoText = new global::BelvoVio.Features.Composition.FontAndFBColor { Font = Xamarin.Forms.Font.OfSize(fontName, 12), Foreground = textColor, Background = Xamarin.Forms.Color.White };
            global::BelvoVio.Features.Composition.AppTheme.SeperatorColor = greyColor;
            global::BelvoVio.Features.Composition.AppTheme.ErrorColor = Xamarin.Forms.Color.Maroon;
            // Buttons reuse the default font, size 12, and get their own background colour.
            global::BelvoVio.Features.Composition.AppTheme.Buttons = new global::BelvoVio.Features.Composition.FontAndFBColor { Font = global::BelvoVio.Features.Composition.AppTheme.DefaultText.Font, Foreground = textColor, Background = Xamarin.Forms.Color.FromHex("#d3dadd") };

            // A single size-15 font object is shared by the error, current and other day styles.
            // Foreground below builds its own font of the same name and size.
            var dayFont = Xamarin.Forms.Font.OfSize(fontName, 15);
            global::BelvoVio.Features.Timesheet.WeekBrowser.WeekSummary.Theme.ErrorDay = new global::BelvoVio.Features.Composition.FontAndColor { Font = dayFont, Color = Xamarin.Forms.Color.FromHex("#d62424") };
            global::BelvoVio.Features.Timesheet.WeekBrowser.WeekSummary.Theme.CurrentDay = new global::BelvoVio.Features.Composition.FontAndColor { Font = dayFont, Color = Xamarin.Forms.Color.FromHex("#d3dadd") };
            global::BelvoVio.Features.Timesheet.WeekBrowser.WeekSummary.Theme.Foreground = new global::BelvoVio.Features.Composition.FontAndColor { Font = Xamarin.Forms.Font.OfSize(fontName, 15), Color = textColor };
            // Other days get a transparent colour, so only the error and current days are
            // coloured.
            global::BelvoVio.Features.Timesheet.WeekBrowser.WeekSummary.Theme.OtherDays = new global::BelvoVio.Features.Composition.FontAndColor { Font = dayFont, Color = Xamarin.Forms.Color.Transparent };

            // Email sets only Foreground and Font. Background is left at the FontAndFBColor
            // default, and the colour comes from AppConst.NiceBlue.
            global::BelvoVio.Features.Composition.AppTheme.Email = new global::BelvoVio.Features.Composition.FontAndFBColor { Foreground = AppConst.NiceBlue, Font = Xamarin.Forms.Font.OfSize(fontName, 14) };
        }

        #endregion
    }

    /// <summary>
    /// Brand for the mobile edition, picked up through IAppBrand once the module registers it.
    /// </summary>
    public class BelvoVioBrand : IAppBrand {
        #region Fields and Properties

        public Xamarin.Forms.ImageSource Logo
        {
            // Reads the logo from an embedded resource in the assembly that holds this type. Each
            // get builds a new ImageSource.
            get { return Xamarin.Forms.ImageSource.FromResource("BelvoVio.Features.Branding.Resources.login_logo.png", typeof(BelvoVioBrand).GetTypeInfo().Assembly); }
        }
        public string AppName
        {
            get { return "BelvoVio Mobile"; }
        }

        #endregion
    }

    /// <summary>
    /// Apply runs inside Load, so the theme is set while the container is being built, before any
    /// page resolves.
    /// </summary>
    public class BelvoVioBrandingModule : Autofac.Module {
        #region Functions

        protected override void Load (Autofac.ContainerBuilder cb)
        {
            BelvoVioAppTheme.Apply();
            // Records the edition as Mobile in the static AppConst, next to the theme.
            AppConst.AppVersion = global::BelvoVio.Features.Composition.AppType.Mobile;

            // SingleInstance gives one brand and one page provider per container, so
            // MainPageHasNav on the provider is shared by everyone who resolves it.
            cb.RegisterType<BelvoVioBrand>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<BelvoVioAppPages>().AsImplementedInterfaces().SingleInstance();
            // Pulls in the mobile feature module, so registering this branding module is enough to
            // load both.
            cb.RegisterModule<global::BelvoVio.Features.BelvoVio_Mobile.BelvoVioModule>();

            base.Load(cb);
        }

        #endregion
    }

    
    /// <summary>
    /// Time-edition page provider. It matches ConfigurableAppPages except in MainPage, where the
    /// week browser is the default home page and MainPageHasNav is true only for the timesheet
    /// list.
    /// </summary>
    public class TimeConfigurableAppPages<TSplash, TLoginModel> : global::BelvoVio.Features.Composition.IAppPages, global::BelvoVio.Features.Composition.IAppSettings where TSplash : Xamarin.Forms.Page, new() where TLoginModel : global::BelvoVio.Features.Navigation.Pages.IRxnPageModel {
        #region Fields and Properties

        private readonly global::BelvoVio.Features.Navigation.IResolvePages _resolver;
        private readonly global::BelvoVio.GraphQL.App.AppController _app;
        public bool MainPageHasNav { get; set; }

        #endregion

        #region Constructors

        public TimeConfigurableAppPages (global::BelvoVio.Features.Navigation.IResolvePages resolver, global::BelvoVio.GraphQL.App.AppController app)
        {
            _resolver = resolver;
            _app = app;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Empty default menu. BelvoVioTimeAppPages overrides it.
        /// </summary>
        public virtual global::BelvoVio.Features.Menu.IMenuInfo[] SettingsForCfg (global::BelvoVio.Features.Settings.SettingsPageModel.Cfg cfg)
        {
            return new global::BelvoVio.Features.Menu.IMenuInfo[0];
        }
        public Xamarin.Forms.Page SplashPage ()
        {
            return new TSplash();
        }

        public Xamarin.Forms.Page LoginPage ()
        {
            return _resolver.ResolvePageWithModel<TLoginModel>();
        }

        /// <summary>
        /// Example: with DefaultHomePage "Timesheet" the result is the timesheet list and
        /// MainPageHasNav is true. With any other value, including null, the result is the week
        /// browser and MainPageHasNav is false.
        /// </summary>
        public Xamarin.Forms.Page MainPage ()
        {
            // Cleared first, so a value left true by an earlier call cannot carry over to the
            // week-browser branch.
            MainPageHasNav = false;
            if (_app.Settings.DefaultHomePage == "Timesheet")
            {
                MainPageHasNav = true;
                return _resolver.ResolvePageWithModel<global::BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel, global::BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel.Cfg>(new global::BelvoVio.Features.Timesheet.TimesheetList.TimesheetListPageModel.Cfg());
            }

            MainPageHasNav = false;
            // Resolves the BrowseWeekFullPageModel model with a new BrowseWeekPageModel.Cfg, then
            // hands that model to the resolver together with the BrowseWeekPage type. The page
            // type and the model type are named separately here.
            return _resolver.ResolvePageWithModel(typeof(global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPage), _resolver.ResolvePageModel(typeof(global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekFullPageModel), new global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel.Cfg()), null, true, false);
        }

        #endregion
    }

    /// <summary>
    /// Time-edition provider that supplies the shared splash and login types and the Time settings
    /// menu.
    /// </summary>
    public class BelvoVioTimeAppPages : TimeConfigurableAppPages<global::BelvoVio.Features.Authentication.SplashPage, global::BelvoVio.Features.Authentication.LoginPageModel> {
        #region Fields and Properties

        private readonly global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> _nav;

        #endregion

        #region Constructors

        public BelvoVioTimeAppPages (global::BelvoVio.Features.Navigation.IResolvePages resolver, global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> nav, global::BelvoVio.GraphQL.App.AppController app) : base(resolver, app)
        {
            _nav = nav;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Seven entries. The list opens with a separator, and Personalise Home Page pushes
        /// ActivityButtonSettingPageModel, where the mobile menu uses MenuButtonSettingPageModel.
        /// As in the mobile menu, the four Push calls run on every invocation.
        /// </summary>
        public override global::BelvoVio.Features.Menu.IMenuInfo[] SettingsForCfg (global::BelvoVio.Features.Settings.SettingsPageModel.Cfg cfg)
        {
            return new global::BelvoVio.Features.Menu.IMenuInfo[]
            {
                new global::BelvoVio.Features.Menu.MenuItemSeperator(),
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Personalise Home Page", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.ActivityButtonSettingPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Options", LaunchEvent = _nav.Push<global::BelvoVio.Features.Timesheet.Settings.TimeRecordingSettingPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Change Password", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.ChangePasswordPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "About", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.AboutPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuItemSeperator(),
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Logout", Icon = Xamarin.Forms.ImageSource.FromFile("Logout.png"), LaunchEvent = new global::BelvoVio.Features.Authentication.UserLoggingOut() }
            };
        }

        #endregion
    }

    /// <summary>
    /// Time-edition brand. It uses the same embedded logo resource as the mobile brand but a
    /// different app name.
    /// </summary>
    public class BelvovioTimeBrand : IAppBrand {
        #region Fields and Properties

        public Xamarin.Forms.ImageSource Logo
        {
            // Like the mobile brand, the resource is looked up in the assembly of this type.
            get { return Xamarin.Forms.ImageSource.FromResource("BelvoVio.Features.Branding.Resources.login_logo.png", typeof(BelvovioTimeBrand).GetTypeInfo().Assembly); }
        }
        public string AppName
        {
            get { return "BelvoVio Time"; }
        }

        #endregion
    }

    /// <summary>
    /// Registers the Time edition: the shared theme, the Time app type, the brand, the page
    /// provider and the activity provider that the week browser uses.
    /// </summary>
    public class BelvoVioTimeBrandingModule : Autofac.Module {
        #region Functions

        protected override void Load (Autofac.ContainerBuilder cb)
        {
            BelvoVioAppTheme.Apply();
            AppConst.AppVersion = global::BelvoVio.Features.Composition.AppType.Time;

            // The platform is checked once, while the container is built, so WatchOrchestrator is
            // registered only in iOS builds of the container and nothing here can resolve it
            // elsewhere.
            if (Xamarin.Forms.Device.OS == Xamarin.Forms.TargetPlatform.iOS)
            {
                cb.RegisterType<global::BelvoVio.Features.Watch.WatchOrchestrator>().AsImplementedInterfaces().SingleInstance();
            }

            cb.RegisterType<BelvovioTimeBrand>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<BelvoVioTimeAppPages>().AsImplementedInterfaces().SingleInstance();
            // Registered under its interfaces, so ITimesheetActivityProvider resolves to the
            // settings-backed provider below.
            cb.RegisterType<BelvoVioTimesheetActivityProvider>().AsImplementedInterfaces().SingleInstance();

            base.Load(cb);
        }

        #endregion
    }

    /// <summary>
    /// Serves activity buttons from AppController settings. Every overload ignores its model
    /// argument, so all page models see the same buttons.
    /// </summary>
    public class BelvoVioTimesheetActivityProvider : global::BelvoVio.Features.Timesheet.WeekBrowser.ITimesheetActivityProvider {
        #region Fields and Properties

        private readonly global::BelvoVio.GraphQL.App.AppController _app;
        #endregion

        #region Constructors

        public BelvoVioTimesheetActivityProvider (global::BelvoVio.GraphQL.App.AppController app)
        {
            _app = app;
        }

        #endregion

        #region Functions

        /// <summary>
        /// The array is produced by GetActivityFor inside the lambda given to RrObservable.Create,
        /// so the settings are read when that lambda runs.
        /// </summary>
        public System.IObservable <global::BelvoVio.Common.ActivityInfo[]> GetActivities (global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel model)
        {
            return RrObservable.Create<global::BelvoVio.Common.ActivityInfo[]>(() => GetActivityFor(), null, false);
        }

        /// <summary>
        /// Supplies the single built-in button from GetDefaultActivityFor, with no dependence on
        /// settings.
        /// </summary>
        public System.IObservable <global::BelvoVio.Common.ActivityInfo[]> GetDefaultActivities (global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel model)
        {
            return RrObservable.Create<global::BelvoVio.Common.ActivityInfo[]>(() => GetDefaultActivityFor(), null, false);
        }

        public System.IObservable <bool> CanSelectActivities (global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel model)
        {
            // Built from the constant true, so activity selection here never depends on the page
            // model's state.
            return System.Reactive.IObservableExtensions.ToObservable(true);
        }

        /// <summary>
        /// The settings page for activity buttons reads the same list as the week browser, so edits
        /// to ActivityButtons appear in both.
        /// </summary>
        public System.IObservable <global::BelvoVio.Common.ActivityInfo[]> GetActivities (global::BelvoVio.Features.Settings.ActivityButtonSettingPageModel model)
        {
            return RrObservable.Create<global::BelvoVio.Common.ActivityInfo[]>(() => GetActivityFor(), null, false);
        }

        private global::BelvoVio.Common.ActivityInfo[] GetActivityFor ()
        {
            // A null ActivityButtons gives an empty array. Otherwise ToArray returns a new array,
            // so changing the result does not change the array held in settings.
            return (_app.Settings.ActivityButtons ?? new global::BelvoVio.Common.ActivityInfo[0]).ToArray();
        }

        private global::BelvoVio.Common.ActivityInfo[] GetDefaultActivityFor ()
        {
            // Returns a one-element array each call, with a fresh ActivityInfo.
            return new[]
            {
                new global::BelvoVio.Common.ActivityInfo
                {
                    Title = "Record Time",
                    CanEditActivity = true,
                    Color = "#b9def0",
                    Activity = "#default#",
                    DefaultButton = true
                }.SetIconFromPlatformFile("Timer_Btn_Black.png")
            };
        }

        #endregion
    }
}
namespace BelvoVio.Features.Branding.BelvoVio.Connect {
    /// <summary>
    /// Connect-edition page provider. MainPage chooses among three pages in a fixed order of
    /// precedence and never sets MainPageHasNav to true.
    /// </summary>
    public class ConnectConfigurableAppPages<TSplash, TLoginModel> : global::BelvoVio.Features.Composition.IAppPages, global::BelvoVio.Features.Composition.IAppSettings where TSplash : Xamarin.Forms.Page, new() where TLoginModel : global::BelvoVio.Features.Navigation.Pages.IRxnPageModel {
        #region Fields and Properties

        private readonly global::BelvoVio.Features.Navigation.IResolvePages _resolver;
        private readonly global::BelvoVio.GraphQL.App.AppController _app;
        public bool MainPageHasNav { get; set; }

        #endregion

        #region Constructors

        public ConnectConfigurableAppPages (global::BelvoVio.Features.Navigation.IResolvePages resolver, global::BelvoVio.GraphQL.App.AppController app)
        {
            _resolver = resolver;
            _app = app;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Empty default menu. BelvoVioConnectAppPages overrides it.
        /// </summary>
        public virtual global::BelvoVio.Features.Menu.IMenuInfo[] SettingsForCfg (global::BelvoVio.Features.Settings.SettingsPageModel.Cfg cfg)
        {
            return new global::BelvoVio.Features.Menu.IMenuInfo[0];
        }
        public Xamarin.Forms.Page SplashPage ()
        {
            return new TSplash();
        }

        public Xamarin.Forms.Page LoginPage ()
        {
            return _resolver.ResolvePageWithModel<TLoginModel>();
        }

        /// <summary>
        /// The order matters. The welcome page wins while HideWelcomePage is false. Only when it is
        /// hidden does a set ConnectMatter open that matter directly, and otherwise the matters
        /// list appears. Example: HideWelcomePage true and ConnectMatter null gives the matter list
        /// with the All filter.
        /// </summary>
        public Xamarin.Forms.Page MainPage ()
        {
            // Set once at the top, so every one of the three returns below leaves it false.
            MainPageHasNav = false;
            if (!_app.Settings.HideWelcomePage)
            {
                return _resolver.ResolvePageWithModel(typeof(global::BelvoVio.Features.Connect.ConnectWelcomePageModel));
            }

            if (_app.User.ConnectMatter != null)
            {
                // The matter from the current user is passed through the page's Cfg, so the page
                // opens on that matter.
                return _resolver.ResolvePageWithModel(typeof(global::BelvoVio.Features.Connect.ConnectMainPageModel), new global::BelvoVio.Features.Connect.ConnectMainPageModel.Cfg { Matter = _app.User.ConnectMatter });
            }

            // Uses a new Cfg with TypeFilter All on each call, so no narrower filter carries over.
            return _resolver.ResolvePageWithModel<global::BelvoVio.Features.Matters.MatterList.MattersListPageModel, global::BelvoVio.Features.Matters.MatterList.MattersListPageModel.Cfg>(new global::BelvoVio.Features.Matters.MatterList.MattersListPageModel.Cfg { TypeFilter = FilterOptionsType.All });
        }

        #endregion
    }

    /// <summary>
    /// Connect provider used by both Connect-based modules in this document.
    /// </summary>
    public class BelvoVioConnectAppPages : ConnectConfigurableAppPages<global::BelvoVio.Features.Authentication.SplashPage, global::BelvoVio.Features.Authentication.LoginPageModel> {
        #region Fields and Properties

        private readonly global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> _nav;

        #endregion

        #region Constructors

        public BelvoVioConnectAppPages (global::BelvoVio.Features.Navigation.IResolvePages resolver, global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> nav, global::BelvoVio.GraphQL.App.AppController app) : base(resolver, app)
        {
            _nav = nav;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Six entries, starting with Firm Contact Details and using ConnectButtonSettingPageModel
        /// for home-page personalisation. There is no Options item here, unlike the mobile and Time
        /// menus.
        /// </summary>
        public override global::BelvoVio.Features.Menu.IMenuInfo[] SettingsForCfg (global::BelvoVio.Features.Settings.SettingsPageModel.Cfg cfg)
        {
            return new global::BelvoVio.Features.Menu.IMenuInfo[]
            {
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Firm Contact Details", LaunchEvent = _nav.Push<global::BelvoVio.Features.Connect.FirmContactPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Personalise Home Page", LaunchEvent = _nav.Push<global::BelvoVio.Features.BelvoVio_Mobile.MenuButtonPages.ConnectButtonSettingPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Change Password", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.ChangePasswordPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "About", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.AboutPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuItemSeperator(),
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Logout", Icon = Xamarin.Forms.ImageSource.FromFile("Logout.png"), LaunchEvent = new global::BelvoVio.Features.Authentication.UserLoggingOut() }
            };
        }

        #endregion
    }

    /// <summary>
    /// Connect brand. It uses the shared logo resource and its own app name.
    /// </summary>
    public class BelvoVioConnectBrand : IAppBrand {
        #region Fields and Properties

        public Xamarin.Forms.ImageSource Logo
        {
            get { return Xamarin.Forms.ImageSource.FromResource("BelvoVio.Features.Branding.Resources.login_logo.png", typeof(BelvoVioConnectBrand).GetTypeInfo().Assembly); }
        }
        public string AppName
        {
            get { return "BelvoVio Connect"; }
        }

        #endregion
    }

    /// <summary>
    /// Registers the Connect edition and loads ConnectModule, so the Connect feature types come in
    /// with the branding.
    /// </summary>
    public class BelvoVioConnectBrandingModule : Autofac.Module {
        #region Functions

        protected override void Load (Autofac.ContainerBuilder cb)
        {
            BelvoVioAppTheme.Apply();
            // Marked as the Connect app type. The next module reuses this value.
            AppConst.AppVersion = global::BelvoVio.Features.Composition.AppType.Connect;

            cb.RegisterType<BelvoVioConnectBrand>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<BelvoVioConnectAppPages>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterModule<global::BelvoVio.Features.Connect.ConnectModule>();

            base.Load(cb);
        }

        #endregion
    }
}
namespace BelvoVio.Features.Branding.SAP {
    /// <summary>
    /// Brand whose logo is embedded under a separate resource path.
    /// </summary>
    public class SAPBrand : IAppBrand {
        #region Fields and Properties

        public Xamarin.Forms.ImageSource Logo
        {
            // No assembly is passed here, so the lookup relies on the default of this FromResource
            // overload, unlike the brands above that name their own assembly.
            get { return Xamarin.Forms.ImageSource.FromResource("BelvoVio.Features.Branding.SAP.Resources.logo.png"); }
        }
        public string AppName
        {
            get { return "SAP"; }
        }

        #endregion
    }

    /// <summary>
    /// Reuses the Connect page provider, app type and ConnectModule, but applies MeltenexAppTheme
    /// instead of BelvoVioAppTheme and registers its own brand. Page behaviour is therefore the
    /// same as the Connect edition.
    /// </summary>
    public class SAPBrandingModule : Autofac.Module {
        #region Functions

        protected override void Load (Autofac.ContainerBuilder cb)
        {
            global::BelvoVio.Features.Branding.MELTENEX.MeltenexAppTheme.Apply();
            AppConst.AppVersion = global::BelvoVio.Features.Composition.AppType.Connect;

            cb.RegisterType<SAPBrand>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<global::BelvoVio.Features.Branding.BelvoVio.Connect.BelvoVioConnectAppPages>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterModule<global::BelvoVio.Features.Connect.ConnectModule>();

            base.Load(cb);
        }

        #endregion
    }
}
namespace BelvoVio.Features.Branding.Orbit {
    /// <summary>
    /// Page provider built on DynamicAppPages with the week-browser model and page as its last two
    /// type arguments. Its base takes the resolver and a new BrowseWeekPageModel.Cfg, while the app
    /// controller is kept here for the menu.
    /// </summary>
    public class OrbitAppPages : global::BelvoVio.Features.Composition.DynamicAppPages<global::BelvoVio.Features.Authentication.SplashPage, global::BelvoVio.Features.Authentication.LoginPageModel, global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel, global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPage> {
        #region Fields and Properties

        private readonly global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> _nav;
        /// <summary>
        /// Held only by this class, because the base constructor is not given the app controller.
        /// </summary>
        private readonly global::BelvoVio.GraphQL.App.AppController _app;
        #endregion

        #region Constructors

        public OrbitAppPages (global::BelvoVio.Features.Navigation.IResolvePages resolver, global::BelvoVio.Features.Navigation.INavigationService<global::BelvoVio.Features.Navigation.Pages.IRxnPageModel> nav, global::BelvoVio.GraphQL.App.AppController app) : base(resolver, new global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel.Cfg())
        {
            _nav = nav;
            _app = app;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Each call writes UseSmartSetting and ShowStartEndTime as false on the shared settings
        /// before returning the menu, so building this menu also resets those two settings every
        /// time.
        /// </summary>
        public override global::BelvoVio.Features.Menu.IMenuInfo[] SettingsForCfg (global::BelvoVio.Features.Settings.SettingsPageModel.Cfg cfg)
        {
            _app.Settings.UseSmartSetting = false;
            _app.Settings.ShowStartEndTime = false;

            // Declared as MenuInfo[], yet it includes MenuItemSeperator entries. It has five
            // entries, with only Change Password, About and Logout as actions, and opens with a
            // separator.
            global::BelvoVio.Features.Menu.IMenuInfo[] menu = new global::BelvoVio.Features.Menu.MenuInfo[]
            {
                new global::BelvoVio.Features.Menu.MenuItemSeperator(),
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Change Password", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.ChangePasswordPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "About", LaunchEvent = _nav.Push<global::BelvoVio.Features.Settings.AboutPageModel>(false) },
                new global::BelvoVio.Features.Menu.MenuItemSeperator(),
                new global::BelvoVio.Features.Menu.MenuInfo { Name = "Logout", Icon = Xamarin.Forms.ImageSource.FromFile("Logout.png"), LaunchEvent = new global::BelvoVio.Features.Authentication.UserLoggingOut() }
            };

            return menu;
        }

        #endregion
    }

    /// <summary>
    /// Activity provider that follows the week browser's current matter. Its settings-page and
    /// default overloads return null instead of an observable.
    /// </summary>
    public class OrbitActivityProvider : global::BelvoVio.Features.Timesheet.WeekBrowser.ITimesheetActivityProvider {
        #region Constructors

        public OrbitActivityProvider (global::BelvoVio.GraphQL.App.AppController app)
        {
            _app = app;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Auto-property set once by the constructor and read by GetActivityFor.
        /// </summary>
        private global::BelvoVio.GraphQL.App.AppController _app { get; set; }
        /// <summary>
        /// The lambda subscribes the observer o to the state's CurrentMatter reactions, mapped to
        /// activity arrays, and returns that subscription. Each subscriber gets its own chain, and
        /// disposing it ends the chain.
        /// </summary>
        public System.IObservable <global::BelvoVio.Common.ActivityInfo[]> GetActivities (global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel state)
        {
            return RrObservable.Create<global::BelvoVio.Common.ActivityInfo[]>(o =>
            {
                return state.OnReaction(p => p.CurrentMatter, true, null)
                    .Select(currentMatter => GetActivityFor(currentMatter))
                    .Subscribe(o);
            });
        }

        public System.IObservable <global::BelvoVio.Common.ActivityInfo[]> GetActivities (global::BelvoVio.Features.Settings.ActivityButtonSettingPageModel model)
        {
            return null;
        }

        public System.IObservable <global::BelvoVio.Common.ActivityInfo[]> GetDefaultActivities (global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel model)
        {
            return null;
        }

        /// <summary>
        /// Emits one value per CurrentMatter reaction. Example: a null matter gives false, a matter
        /// with Id -1 gives false, and a matter with Id 42 gives true.
        /// </summary>
        public System.IObservable <bool> CanSelectActivities (global::BelvoVio.Features.Timesheet.WeekBrowser.BrowseWeekPageModel model)
        {
            return model.OnReaction(p => p.CurrentMatter, true, null)
                .Select(matter => matter != null && matter.Id != -1);
        }

        /// <summary>
        /// The matter argument is ignored, so every matter change emits the same settings list
        /// again. Null settings give an empty array, and otherwise a new copy is returned.
        /// </summary>
        private global::BelvoVio.Common.ActivityInfo[] GetActivityFor (global::BelvoVio.GraphQL.Client.Models.Matter.MatterSummary currentMatter)
        {
            return (_app.Settings.ActivityButtons ?? new global::BelvoVio.Common.ActivityInfo[0]).ToArray();
        }

        #endregion
    }

    /// <summary>
    /// Brand with its own embedded logo path, looked up without an explicit assembly.
    /// </summary>
    public class OrbitBrand : IAppBrand {
        #region Fields and Properties

        public Xamarin.Forms.ImageSource Logo
        {
            get { return Xamarin.Forms.ImageSource.FromResource("BelvoVio.Features.Branding.Orbit.Resources.logo.png"); }
        }
        public string AppName
        {
            get { return "Orbit"; }
        }

        #endregion
    }

    /// <summary>
    /// Registers the Orbit edition: theme, app type, brand, the matter-driven activity provider and
    /// the page provider. It loads no further feature module.
    /// </summary>
    public class OrbitBrandingModule : Autofac.Module {
        #region Functions

        protected override void Load (Autofac.ContainerBuilder cb)
        {
            // This edition uses the shared Meltenex theme rather than BelvoVioAppTheme.
            global::BelvoVio.Features.Branding.MELTENEX.MeltenexAppTheme.Apply();
            // Marked as the Orbit app type, so this edition is told apart from Connect and Time
            // through AppConst.
            AppConst.AppVersion = global::BelvoVio.Features.Composition.AppType.Orbit;

            cb.RegisterType<OrbitBrand>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<OrbitActivityProvider>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<OrbitAppPages>().AsImplementedInterfaces().SingleInstance();

            base.Load(cb);
        }

        #endregion
    }
}
