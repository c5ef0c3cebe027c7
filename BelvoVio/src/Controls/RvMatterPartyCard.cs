/*
 * Base grid for matter party cards that adds a nullable SortOrder and raises property change only
 * when its value actually changes.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class RvMatterPartyCard : Grid
    {

        private float? _sortOrder;
        public float? SortOrder
        {
            get => _sortOrder;
            set
            {
                if (Equals(SortOrder, value))
                    return;
                _sortOrder = value;
                OnPropertyChanged();
            }
        }
    }
}
