/*
 * Commands that store matter summary column layouts per role and per user, tenant menu buttons,
 * and app event logs. Three of them carry RvPermission with TenantAdmin; RecordAppEvents and
 * ConfigureMatterSummaryForUser do not. Each passes tenant and user to UserCmd, and each
 * parameterless constructor passes nulls for both.
 */
using MelnoMex.BelvoVio.Client.App.Timesheet.Queries;
using MelnoMex.BelvoVio.Client.App.User.Model;
using MelnoMex.BelvoVio.Client.Commands;
using System;
using System.Net.Http;
using MelnoMex.BelvoVio.Client.App.Timesheet.Commands;

namespace MelnoMex.BelvoVio.Client.App.User.Commands
{
    [RvPermission(Demand = RvOpPermission.TenantAdmin)]
    public class ConfigureMatterSummaryForRole : UserCmd<bool>
    {
        /// <summary>
        /// RoleCfg and RoleName are public fields, not properties, so they can be reassigned at any
        /// time.
        /// </summary>
        public MatterSummaryColumnConfiguration[] RoleCfg;
        public String RoleName;

        public ConfigureMatterSummaryForRole() : base(null, null) { }

        public ConfigureMatterSummaryForRole(string tenant, string userName, String roleName, MatterSummaryColumnConfiguration[] roleCfg) : base(tenant, userName)
        {
            this.RoleName = roleName;
            this.RoleCfg = roleCfg;
        }
    }

    [RvPermission(Demand = RvOpPermission.TenantAdmin)]
    public class ConfigureMobileMenuButtonsForTenant : UserCmd<bool>
    {
        /// <summary>
        /// A public field; the time menu command below uses ActivityInfo instead of MenuButton for
        /// its buttons.
        /// </summary>
        public MenuButton[] MenuButtons;

        public ConfigureMobileMenuButtonsForTenant() : base(null, null) { }

        public ConfigureMobileMenuButtonsForTenant(string tenant, string userName, MenuButton[] menuButtons) : base(tenant, userName)
        {
            this.MenuButtons = menuButtons;
        }
    }

    [RvPermission(Demand = RvOpPermission.TenantAdmin)]
    public class ConfigureTimeMenuButtonsForTenant : UserCmd<bool>
    {
        public ActivityInfo[] MenuButtons;

        public ConfigureTimeMenuButtonsForTenant() : base(null, null) { }

        public ConfigureTimeMenuButtonsForTenant(string tenant, string userName, ActivityInfo[] menuButtons) : base(tenant, userName)
        {
            this.MenuButtons = menuButtons;
        }
    }

    public class RecordAppEvents : UserCmd<bool>
    {
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string DeviceOS { get; set; }
        public string DeviceName { get; set; }
        /// <summary>
        /// Each event is an untyped triple of two strings and a timestamp, so every sender and
        /// reader has to agree on what each slot means.
        /// </summary>
        public Tuple<string, string, DateTime>[] Events { get; set; }

        public RecordAppEvents() : base(null, null) { }

        /// <summary>
        /// The parameter named OS is stored in DeviceOS.
        /// </summary>
        public RecordAppEvents(string tenant, string userName, string appName, string appVersion, string OS, string deviceName, Tuple<string, string, DateTime>[] events)
            : base(tenant, userName)
        {
            this.AppName = appName;
            this.AppVersion = appVersion;
            this.DeviceOS = OS;
            this.DeviceName = deviceName;
            this.Events = events;
        }
    }

    /// <summary>
    /// Uses the same column configuration type as the role command, but keyed only by the tenant
    /// and user passed to UserCmd, with no role name.
    /// </summary>
    public class ConfigureMatterSummaryForUser : UserCmd<bool>
    {
        public MatterSummaryColumnConfiguration[] UserCfg;

        public ConfigureMatterSummaryForUser() : base(null, null) { }

        public ConfigureMatterSummaryForUser(string tenant, string userName, MatterSummaryColumnConfiguration[] userCfg) : base(tenant, userName)
        {
            this.UserCfg = userCfg;
        }
    }
}
