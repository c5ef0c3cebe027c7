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

        public RvListView() : this(ListViewCachingStrategy.RecycleElement)
        {
        }

        public RvListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            ItemSelected += OnItemSelected;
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
