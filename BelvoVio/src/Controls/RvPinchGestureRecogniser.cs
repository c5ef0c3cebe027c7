/*
 * Declares an internal class whose only member is an empty constructor.
 */
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    class RvPinchGestureRecogniser
    {
        public RvPinchGestureRecogniser()
        {
        }
    }
}
