/*
 * The sync detail levels passed with Sync requests, numbered from 0.
 */
namespace MelnoMex.BelvoVio.Domain.Sync
{
    public enum MatterSyncLevel
    {
        Brief,
        Summary,
        All,
        Custom
    }

}
