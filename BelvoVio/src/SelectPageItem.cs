/*
 * Holds one selectable entry, an id, title and selection flag, whose property changes notify bound
 * listeners.
 */
using System.Net.Http;
using PropertyChanged;


namespace BelvoVio
{
    /// <summary>
    /// The PropertyChanged weaver adds change notification to every public property setter here.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class SelectPageItem
    {
        public int Id { get; set; }

        public bool IsSelected { get; set; }

        public string Title { get; set; }

        public SelectPageItem(int id, bool isSelected, string title)
        {
            Id = id;
            IsSelected = isSelected;
            Title = title;
        }
    }
}
