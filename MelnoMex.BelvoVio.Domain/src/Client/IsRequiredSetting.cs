/*
 * Setting requirement levels with explicit values 0 to 2.
 */
namespace MelnoMex.BelvoVio.Domain.Client
{
    public enum IsRequiredSetting
    {
        Mandatory = 0,
        Optional = 1,
        Hidden = 2,
    }
}
