/// <summary>
/// Filter by status, declared in the global namespace: all items, current ones, or completed ones.
/// </summary>
public enum FilterOptionsStatus
{
    All,
    Current,
    Complete
}
