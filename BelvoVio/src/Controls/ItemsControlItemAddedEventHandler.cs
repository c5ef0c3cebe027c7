/*
 * Delegate for handlers told when an items control adds an item.
 */
namespace BelvoVio.Controls
{
    public delegate void ItemsControlItemAddedEventHandler(object sender, ItemsControlItemAddedEventArgs args);
}
