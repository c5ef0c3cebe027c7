using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// The bar under a chat list that holds the message editor and its send button; the page
    /// lays them out in the bar's own columns.
    /// </summary>
    public class ChatInputBarView : Grid
    {
        public ChatInputBarView()
        {
            VerticalOptions = LayoutOptions.End;
            ColumnSpacing = 10;
        }
    }
}
