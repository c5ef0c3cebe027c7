using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace BelvoVio.Features.InfiniteScroll
{
    /// <summary>
    /// Attached to a list: when the last item (or, for an IInfiniteScrollDetector source, the item
    /// it picks) comes into view, an IInfiniteScrollLoader source loads its next page, unless
    /// IsLoadingMore says a load is already running. It takes the list's BindingContext, so
    /// IsLoadingMore can be bound to the page model.
    /// </summary>
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty IsLoadingMoreProperty =
            BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(InfiniteScrollBehavior), false);

        private ListView _list;

        public bool IsLoadingMore
        {
            get { return (bool) GetValue(IsLoadingMoreProperty); }
            set { SetValue(IsLoadingMoreProperty, value); }
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            _list = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListBindingContextChanged;
            bindable.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.BindingContextChanged -= OnListBindingContextChanged;
            bindable.ItemAppearing -= OnItemAppearing;
            _list = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _list?.BindingContext;
        }

        private async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (IsLoadingMore || !(_list?.ItemsSource is IInfiniteScrollLoader loader) || !loader.CanLoadMore) return;

            var shouldLoad = loader is IInfiniteScrollDetector detector
                ? detector.ShouldLoadMore(e.Item)
                : Equals(((IEnumerable) loader).Cast<object>().LastOrDefault(), e.Item);

            if (shouldLoad)
            {
                await loader.LoadMoreAsync();
            }
        }
    }
}
