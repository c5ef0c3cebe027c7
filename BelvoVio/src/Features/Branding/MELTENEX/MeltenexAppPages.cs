/*
 * Builds the MELTENEX page set and its settings menu. The constructor passes the page resolver and
 * a new week browser config to the DynamicAppPages base, which is typed by the splash, login and
 * week browser page and model. SettingsForCfg reads the settings held by AppController, turns the
 * smart setting off, and returns entries whose launch events are either navigation pushes or plain
 * event objects for reset and logout.
 */
using BelvoVio.Common;
using BelvoVio.Features.Branding;
using BelvoVio.Features.Composition;
using BelvoVio.Features.Menu;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Features.Timesheet.WeekBrowser;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Authentication;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;

using System;

namespace BelvoVio.Features.Branding.MELTENEX
{
    /// <summary>
    /// Settings menu and page set for the MELTENEX brand: splash page, login, and the week browser
    /// as the main page.
    /// </summary>
    public class MeltenexAppPages : DynamicAppPages<SplashPage, LoginPageModel, BrowseWeekPageModel, BrowseWeekPage>
    {
        private readonly INavigationService<IRxnPageModel> _nav;
        /// <summary>
        /// App controller whose Settings are read and also written each time the settings menu is
        /// built.
        /// </summary>
        private readonly AppController _app;

        public MeltenexAppPages(IResolvePages resolver, INavigationService<IRxnPageModel> nav, AppController app)
            : base(resolver, new BrowseWeekPageModel.Cfg())
        {
            _nav = nav;
            _app = app;
        }

        public override IMenuInfo[] SettingsForCfg(SettingsPageModel.Cfg cfg)
        {
            // Read once so that the time picker's starting value and the hint text come from the
            // same number; for 90 minutes the picker opens at TimeSpan.FromMinutes(90), one hour
            // thirty.
            var defaultDurationMinutes = _app.Settings.DefaultDurationMinutes;

            // Written on every call, so building the settings menu always leaves the smart setting
            // switched off.
            _app.Settings.UseSmartSetting = false;
            // Separators split the entries into three groups: the pages, the reset entry and
            // logout. The reset entry's event is a UserQuestion that carries a ResetAction, the
            // warning text and a Confirm title.
            return new MenuInfo[]
            {
                new MenuItemSeperator(),
                new MenuInfo
                {
                    Name = "Change Password",
                    LaunchEvent = _nav.Push<ChangePasswordPageModel>()
                },
                new MenuInfo
                {
                    Name = "Default Time Period",
                    LaunchEvent = _nav.Push<SelectTimePage, SaveOnSelectTimePageModel, SelectTimePageModel.Cfg>(
                        new SelectTimePageModel.Cfg
                        {
                            BaseTime = TimeSpan.FromMinutes(defaultDurationMinutes),
                            SelectionMode = TimeMode.Duration
                        }),
                    Hint = MinutesToString.ConvertTotalMinsToString(defaultDurationMinutes, "standard")
                },
                new MenuInfo
                {
                    Name = "About",
                    LaunchEvent = _nav.Push<AboutPageModel>()
                },
                new MenuItemSeperator(),
                new MenuInfo
                {
                    Name = "Reset Settings",
                    LaunchEvent = new UserQuestion(
                        "This will clear all your settings, returning to the tenant defaults, are you sure you wish to continue?",
                        new DisplaySettingsPageModel.ResetAction(),
                        title: "Confirm"
                    )
                },
                new MenuItemSeperator(),
                new MenuInfo
                {
                    Name = "Logout",
                    Icon = ImageSource.FromFile("Logout.png"),
                    LaunchEvent = new UserLoggingOut()
                }
            };
        }
    }
}
