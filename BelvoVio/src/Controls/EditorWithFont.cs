using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// The app's multi-line text box: an Editor that grows with its text.
    /// </summary>
    public class EditorWithFont : Editor
    {
        public EditorWithFont()
        {
            AutoSize = EditorAutoSizeOption.TextChanges;
        }
    }
}
