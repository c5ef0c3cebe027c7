using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelvoVio.Component;

namespace BelvoVio.Features.InfiniteScroll
{
    /// <summary>
    /// A list that asks for its next page when the user scrolls to its end. LoadMoreAsync runs
    /// OnBeforeLoadMore, then adds the page OnLoadMore gives; without OnLoadMore every page that
    /// arrives on the load subscription is added (the first page of a query as well as the next).
    /// </summary>
    public class InfiniteScrollCollection<T> : ObservableCollectionFast<T>, IInfiniteScrollLoader, IInfiniteScrollLoading
    {
        private IDisposable _loadSubscription;
        private bool _isLoadingMore;

        public InfiniteScrollCollection()
        {
        }

        public InfiniteScrollCollection(IEnumerable<T> items) : base(items)
        {
        }

        public Func<bool> OnCanLoadMore { get; set; }
        public Action OnBeforeLoadMore { get; set; }
        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public event EventHandler<LoadingMoreEventArgs> LoadingMore;

        public bool CanLoadMore => OnCanLoadMore?.Invoke() ?? true;

        public bool IsLoadingMore
        {
            get { return _isLoadingMore; }
            private set
            {
                if (_isLoadingMore == value) return;
                _isLoadingMore = value;
                LoadingMore?.Invoke(this, new LoadingMoreEventArgs(value));
            }
        }

        public void SetLoadSubscription(IObservable<IEnumerable<T>> pages)
        {
            _loadSubscription?.Dispose();
            _loadSubscription = pages.Subscribe(page =>
            {
                if (OnLoadMore != null) return;

                AddRange(page);
                IsLoadingMore = false;
            });
        }

        public async Task LoadMoreAsync()
        {
            if (IsLoadingMore) return;
            IsLoadingMore = true;

            try
            {
                OnBeforeLoadMore?.Invoke();
                if (OnLoadMore == null) return;

                var page = await OnLoadMore();
                if (page != null) AddRange(page);
                IsLoadingMore = false;
            }
            catch
            {
                IsLoadingMore = false;
                throw;
            }
        }
    }
}
