/*
 * Decides from the item now in view whether more items should load.
 */
namespace BelvoVio.Features.InfiniteScroll
{
    public interface IInfiniteScrollDetector
    {
        bool ShouldLoadMore(object currentItem);
    }
}
