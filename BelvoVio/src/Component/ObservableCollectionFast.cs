using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BelvoVio.Component
{
    /// <summary>
    /// An observable collection whose bulk changes (AddRange, ClearAndAddRange) raise one Reset
    /// notification instead of one per item, so a list view redraws once.
    /// </summary>
    public class ObservableCollectionFast<T> : ObservableCollection<T>
    {
        public ObservableCollectionFast()
        {
        }

        public ObservableCollectionFast(IEnumerable<T> items) : base(items)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Items.Add(item);
            }

            RaiseReset();
        }

        public void ClearAndAddRange(IEnumerable<T> items)
        {
            Items.Clear();
            AddRange(items);
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
