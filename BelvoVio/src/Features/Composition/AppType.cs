/*
 * Identifies which of the seven app variants is being composed.
 */
namespace BelvoVio.Features.Composition
{
    public enum AppType
    {
        Mobile,
        Time,
        Orbit,
        LOD,
        Connect,
        VALRONO,
        Docs
    }
}
