/*
 * Kinds of step a NavigationAction can ask for.
 */
namespace BelvoVio.Features.Navigation
{
    public enum NavigationActionType
    {
        Push,
        Pop,
        PopTo,
        Swap
    }
}
