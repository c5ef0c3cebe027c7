using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Places a view in a grid cell while it is being built, returning the view so the calls can
    /// be chained onto an initializer.
    /// </summary>
    public static class GridPlacementExtensions
    {
        public static T Row<T>(this T view, int row) where T : View
        {
            Grid.SetRow(view, row);
            return view;
        }

        public static T Column<T>(this T view, int column) where T : View
        {
            Grid.SetColumn(view, column);
            return view;
        }
    }
}
