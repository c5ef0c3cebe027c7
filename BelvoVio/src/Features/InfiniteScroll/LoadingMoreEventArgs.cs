/*
 * Event data holding a single IsLoadingMore flag that is fixed when the args are constructed.
 */
using System;

namespace BelvoVio.Features.InfiniteScroll
{
    public class LoadingMoreEventArgs: EventArgs
    {
        public LoadingMoreEventArgs(bool isLoadingMore)
        {
            IsLoadingMore = isLoadingMore;
        }

        public bool IsLoadingMore { get; }
    }
}
