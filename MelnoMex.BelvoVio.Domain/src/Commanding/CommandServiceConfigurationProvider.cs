using System;
using System.Linq;
using System.Reactive.Linq;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Domain.Data.Querys;

namespace MelnoMex.BelvoVio.Domain.Commanding
{
    /// <summary>
    /// Settings that come from the command service (the firm's or role's), with overrides kept
    /// in a local provider. The service's settings are looked up once, on the first read. A value
    /// set locally wins unless the service marks that setting as not overridable; a key neither
    /// has gives null, so the caller's default applies.
    /// </summary>
    public class CommandServiceConfigurationProvider : IConfigurationProvider
    {
        private readonly ICommandService _cmdService;
        private readonly IConfigurationProvider _local;
        private readonly Func<TenantQry<SettingMeta[]>> _lookup;
        private SettingMeta[] _remote;

        public CommandServiceConfigurationProvider(ICommandService cmdService, IConfigurationProvider local, Func<TenantQry<SettingMeta[]>> lookup)
        {
            _cmdService = cmdService;
            _local = local;
            _lookup = lookup;
        }

        public string Get(string key)
        {
            var remote = Remote().FirstOrDefault(s => s.Name == key);
            var local = _local == null ? null : _local.Get(key);

            if (remote != null && !remote.CanOverride) return remote.Value;
            return local ?? (remote == null ? null : remote.Value);
        }

        public void Set(string key, string value)
        {
            _local.Set(key, value);
        }

        private SettingMeta[] Remote()
        {
            return _remote ?? (_remote = _cmdService.Run(_lookup()).DefaultIfEmpty(new SettingMeta[0]).WaitR() ?? new SettingMeta[0]);
        }
    }
}
