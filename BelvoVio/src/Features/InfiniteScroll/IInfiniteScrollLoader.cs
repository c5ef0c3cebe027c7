/*
 * Loads the next batch asynchronously; CanLoadMore reports whether more can be loaded.
 */
using System.Threading.Tasks;

namespace BelvoVio.Features.InfiniteScroll
{
    public interface IInfiniteScrollLoader
    {
        bool CanLoadMore { get; }
        Task LoadMoreAsync();
    }
}
