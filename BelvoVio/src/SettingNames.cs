/*
 * Names of setting groups, plus All as a separate value.
 */
namespace BelvoVio
{
    public enum SettingNames
    {
        All,
        TimeButtons,
        MobileButtons,
        ConnectButtons,
        Narratives
    }
}
