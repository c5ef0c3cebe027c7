/*
 * Filters for a message list: everything, only messages, or only notes.
 */
namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public enum MessageFilters
    {
        All,
        Messages,
        Notes
    }
}
