/*
 * Which measure a graph page plots: hours or matters.
 */
namespace BelvoVio.Features.GraphPages
{
    public enum GraphType
    {
        Hours,
        Matters
    }
}
