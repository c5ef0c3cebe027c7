/*
 * The kinds of aggregate that sync calls target, numbered from 0.
 */
namespace MelnoMex.BelvoVio.Domain.Sync
{
    public enum AggregateType
    {
        Matter,
        Party,
        Firm,
        Documents,
        Messages,
    }

}
