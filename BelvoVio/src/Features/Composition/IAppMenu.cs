/*
 * Supplies an app's menu entries as an array of IMenuInfo.
 */
using BelvoVio.Features.Menu;

namespace BelvoVio.Features.Composition
{
    public interface IAppMenu
    {
        IMenuInfo[] MenuItems();
    }
}
