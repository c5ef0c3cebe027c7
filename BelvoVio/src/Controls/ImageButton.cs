using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// A button that shows an image (Source, the same as ImageSource), text, or both.
    /// </summary>
    public class ImageButton : Button
    {
        public ImageSource Source
        {
            get { return ImageSource; }
            set { ImageSource = value; }
        }
    }
}
