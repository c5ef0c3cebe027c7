using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public partial class GridLayoutOld
    {
        /// <summary>
        /// Sets the columns up once (SetupColumns), then places the items row by row as balanced by
        /// DetermineElementsPerRowAndExpandGrid. When the columns were doubled, each item spans two
        /// half-columns and a shorter row starts (NumberOfCols - items in row) half-columns in, so
        /// it is centred.
        /// </summary>
        private static void DynamicallyLayoutGrid(GridLayoutOld grid, IEnumerable items)
        {
            var list = items.Cast<object>().ToList();
            var maxCol = grid.NumberOfCols == 0 ? 1 : grid.NumberOfCols;

            SetupColumns(grid);
            grid.RowDefinitions.Clear();

            var rows = DetermineElementsPerRowAndExpandGrid(list.Count, grid.NumberOfCols, grid);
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
