/*
 * Declares a Label subclass that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class LabelWithMaxLines : Label
    {
        public LabelWithMaxLines()
        {
        }
    }
}
