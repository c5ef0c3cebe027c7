/*
 * Gives the settings classes one shared base that hands the configuration provider on to
 * ConfigurationWithDefaults.
 */
using MelnoMex.Common.Client.Configuration;
using MelnoMex.Interfaces.Client.Configuration;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public class RvSettings : ConfigurationWithDefaults
    {
        public RvSettings(IConfigurationProvider provider) : base(provider)
        {
        }
    }
}
