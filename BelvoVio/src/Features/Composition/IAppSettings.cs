/*
 * Builds the settings entries to show for a given settings page configuration.
 */
using BelvoVio.Features.Menu;
using BelvoVio.Features.Settings;

namespace BelvoVio.Features.Composition
{
    public interface IAppSettings
    {
        IMenuInfo[] SettingsForCfg(SettingsPageModel.Cfg cfg);

    }
}
