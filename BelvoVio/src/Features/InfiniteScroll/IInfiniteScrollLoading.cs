/*
 * Reports whether a load is running and raises LoadingMore for loading events.
 */
using System;

namespace BelvoVio.Features.InfiniteScroll
{
    public interface IInfiniteScrollLoading
    {
        bool IsLoadingMore { get; }
        event EventHandler<LoadingMoreEventArgs> LoadingMore;
    }
}
