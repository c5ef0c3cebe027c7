/// <summary>
/// Filter by list, declared in the global namespace: all items, recent ones, or favourites.
/// </summary>
public enum FilterOptionsType
{
    All,
    Recent,
    Favourite
}
