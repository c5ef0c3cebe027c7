/*
 * Observable collection that also carries a key, for grouped lists. Items are copied in once when
 * it is constructed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BelvoVio.Controls.Grouping
{
    public class Grouping<TK, T> : ObservableCollection<T>
    {
        public TK Key
        {
            get { return _key; }
            private set
            {
                // Raises no change notification when the new key equals the current one.
                if (Equals(_key, value)) return;
                _key = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Key"));
            }
        }

        private TK _key;


        public Grouping(TK key, IEnumerable<T> items)
        {
            Key = key;
            // Adds through the protected Items list, so no collection-changed events fire while
            // the group is built; a null items argument throws.
            foreach (var item in items)
                Items.Add(item);
        }
    }
}
