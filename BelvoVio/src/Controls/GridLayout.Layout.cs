using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
  public partial class GridLayout
  {
    /// <summary>
    /// Lays the items out in rows of at most NumberOfCols, each column ColMaxSize wide (or an
    /// equal share when ColMaxSize is 0). Rows are balanced by DetermineElementsPerRowAndExpandGrid;
    /// when that doubled the columns, each item spans two half-columns and a shorter row is
    /// centred: 3 columns with items [2,2] start each row one half-column in.
    /// </summary>
    private static void DynamicallyLayoutGrid(GridLayout grid, IEnumerable items)
    {
        var list = items.Cast<object>().ToList();
        var maxCol = grid.NumberOfCols == 0 ? 1 : grid.NumberOfCols;

        grid.RowDefinitions.Clear();
        grid.ColumnDefinitions.Clear();
        for (int c = 0; c < maxCol; c++)
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = grid.ColMaxSize > 0 ? new GridLength(grid.ColMaxSize) : GridLength.Star });

        var rows = DetermineElementsPerRowAndExpandGrid(list.Count, maxCol, grid);
        var span = grid.ColumnDefinitions.Count == maxCol * 2 ? 2 : 1;

        var next = 0;
        for (int row = 0; row < rows.Length; row++)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var offset = span == 2 ? maxCol - rows[row] : 0;

            for (int i = 0; i < rows[row] && next < list.Count; i++)
            {
                var view = grid.CreateChildViewFor(list[next++]);
                SetRow(view, row);
                SetColumn(view, offset + i * span);
                SetColumnSpan(view, span);
                grid.Children.Add(view);
                grid.OnItemCreated(view);
            }
        }
    }
  }
}
