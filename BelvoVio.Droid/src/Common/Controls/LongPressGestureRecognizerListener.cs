/*
 * Gesture listener that runs a stored callback on long press and then passes the event to the base
 * listener. With no callback set, the press only reaches the base.
 */
using System;
using Android.Views;

namespace Belvovio.Droid.Common.Controls
{
    public class LongPressGestureRecognizerListener : GestureDetector.SimpleOnGestureListener
    {
        private Action _longPressAction;

        public override void OnLongPress(MotionEvent e)
        {
            _longPressAction?.Invoke();
            base.OnLongPress(e);
        }

        /// <summary>
        /// Replaces any earlier callback; passing null turns the long-press action off.
        /// </summary>
        public void SetLongPressAction(Action e)
        {
            _longPressAction = e;
        }
    }
}
