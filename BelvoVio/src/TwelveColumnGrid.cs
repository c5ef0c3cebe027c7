/*
 * Builds a Xamarin.Forms grid with twelve equal star-sized columns, each one twelfth of the width.
 */
using Xamarin.Forms;

namespace BelvoVio
{
    public class TwelveColumnGrid : Grid
    {
        public TwelveColumnGrid()
        {
            for (int i = 0; i < 12; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }
    }
}
