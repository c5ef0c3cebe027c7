/*
 * Describes one hosted application by its name, assembly, type, root path, settings file, version,
 * compiler version and platform, plus an integer backup-history count.
 */
namespace MelnoMex.AutoUpdate.Interface
{
    public interface IAppConfig
    {
        string AppName { get; set; }
        string AppDll { get; set; }
        string AppType { get; set; }
        string AppRootPath { get; set; }
        string AppSettingsFilename { get; set; }
        string AppVersion { get; set; }
        string AppCompilerVersion { get; set; }
        string AppPlatform { get; set; }

        int AppBackupHistory { get; set; }
    }
}
