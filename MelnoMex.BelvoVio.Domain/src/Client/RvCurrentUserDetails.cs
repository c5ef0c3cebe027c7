/*
 * Holds the signed-in user's identity, roles, settings and account information, and forwards
 * account and password commands to the command service. User details arrive through
 * AssignUserDetails, while Account is filled only as a side effect of running
 * LookupUserAccountInfo.
 */
namespace MelnoMex.BelvoVio.Domain.Client
{
    using MelnoMex.BelvoVio.Client.App.Matter.Commands;
    using MelnoMex.BelvoVio.Client.App.Name.Commands;
    using MelnoMex.BelvoVio.Client.App.User.Commands;
    using MelnoMex.BelvoVio.Client.App.User.Model;
    using MelnoMex.BelvoVio.Client.Commands;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Commands;
    using MelnoMex.BelvoVio.Domain.Client.User.Commands;
    using MelnoMex.BelvoVio.Domain.Client.User.Queries;
    using MelnoMex.BelvoVio.Domain.Commanding;
    using MelnoMex.BelvoVio.Domain.Data.Commands;
    using MelnoMex.Interfaces;
    using MelnoMex.Interfaces.Client.Configuration;
    using System;
    using System.Reactive.Linq;

    public class RvCurrentUserDetails : RvFeature
    {
        private readonly ICommandService _cmdService;
        public RvUserSettings Settings { get; private set; }
        public RvUserAccountInfo Account { get; private set; }
        public string UserName { get; private set; }
        public string[] Roles { get; private set; }
        public string FriendlyName { get; private set; }

        public RvCurrentUserDetails(ICommandService cmdService, IConfigurationProvider roleConfigurationProvider)
        {
            _cmdService = cmdService;
            // Until AssignUserDetails runs, Roles is a one-element array whose single entry is
            // null, not an empty array.
            Roles = new string[1];
            // The settings provider is given a factory that builds a new LookupUserSettings query
            // each time it is invoked.
            Settings = new RvUserSettings(new CommandServiceConfigurationProvider(cmdService, roleConfigurationProvider, () => new LookupUserSettings()));
		}

        public void AssignUserDetails(string userName, string friendlyName, string[] roles)
        {
            UserName = userName;
            FriendlyName = friendlyName;
            Roles = roles;
        }

        public IObservable<RvUserAccountInfo> Run(LookupUserAccountInfo qry)
        {
            // Account is updated on each value the query emits, so it stays unchanged until a
            // caller subscribes.
            return _cmdService.Run(qry)
                              .Do(u => Account = u);
        }

        public IObservable<DomainCommandResult<bool>> Run(ChangePassword cmd)
        {
            // This call is not wrapped in DoWork, so IsWorking is not raised while the password
            // change runs.
            return _cmdService.Run(cmd);
		}

	}
}
