using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio
{
    /// <summary>
    /// The app's list: tapping a row runs ItemSelectedCommand with the row's item and clears the
    /// selection (so the same row can be tapped again); while the list has no items it shows
    /// NoResultsText below it.
    /// </summary>
    public class RvListView : ListView
    {
        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create(nameof(ItemSelectedCommand), typeof(ICommand), typeof(RvListView));

        public static readonly BindableProperty NoResultsTextProperty =
            BindableProperty.Create(nameof(NoResultsText), typeof(string), typeof(RvListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RvListView)bindable).ShowNoResults());

        public static readonly BindableProperty CanLoadMoreProperty =
            BindableProperty.Create(nameof(CanLoadMore), typeof(bool), typeof(RvListView), false);

        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(RvListView));

        public static readonly BindableProperty FinishedLoadingProperty =
            BindableProperty.Create(nameof(FinishedLoading), typeof(bool), typeof(RvListView), true);

        private INotifyCollectionChanged _watched;

        public ICommand ItemSelectedCommand
        {
            get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
            set { SetValue(ItemSelectedCommandProperty, value); }
        }

        public string NoResultsText
        {
            get { return (string)GetValue(NoResultsTextProperty); }
            set { SetValue(NoResultsTextProperty, value); }
        }

        /// <summary>
        /// Whether another page of items can be fetched when the last row comes into view.
        /// </summary>
        public bool CanLoadMore
        {
            get { return (bool)GetValue(CanLoadMoreProperty); }
            set { SetValue(CanLoadMoreProperty, value); }
        }

        /// <summary>
        /// Run (without a parameter) when the last row appears while CanLoadMore is set and the
        /// previous load has finished.
        /// </summary>
        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        /// <summary>
        /// False while a load is in progress, so reaching the end again asks for no more.
        /// </summary>
        public bool FinishedLoading
        {
            get { return (bool)GetValue(FinishedLoadingProperty); }
            set { SetValue(FinishedLoadingProperty, value); }
        }

        public RvListView() : this(ListViewCachingStrategy.RecycleElement)
        {
        }

        public RvListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            ItemSelected += OnItemSelected;
            ItemAppearing += OnItemAppearing;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName != ItemsSourceProperty.PropertyName) return;

            if (_watched != null) _watched.CollectionChanged -= OnItemsChanged;
            _watched = ItemsSource as INotifyCollectionChanged;
            if (_watched != null) _watched.CollectionChanged += OnItemsChanged;
            ShowNoResults();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowNoResults();
        }

        private void ShowNoResults()
        {
            var isEmpty = ItemsSource == null || !ItemsSource.Cast<object>().Any();
            Footer = isEmpty && !string.IsNullOrEmpty(NoResultsText)
                ? new Label { Text = NoResultsText, HorizontalTextAlignment = TextAlignment.Center, Margin = 20 }
                : null;
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var command = LoadMoreCommand;
            if (!CanLoadMore || !FinishedLoading || command == null || ItemsSource == null) return;

            // With grouping the last row is the last item of the last group.
            var last = ItemsSource.Cast<object>().LastOrDefault();
            if (IsGroupingEnabled && last is IEnumerable group && !(last is string))
                last = group.Cast<object>().LastOrDefault();

            if (e.Item != null && Equals(e.Item, last) && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;

            var command = ItemSelectedCommand;
            if (command != null && command.CanExecute(e.SelectedItem))
            {
                command.Execute(e.SelectedItem);
            }

            SelectedItem = null;
        }
    }
}
