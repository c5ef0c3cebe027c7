/*
 * Renderer exported for LongPressGestureRecognizer, RvContentView and RvCounter. Each instance
 * owns a GestureDetector fed with the native view's touch events. The detector's listener calls
 * HandleLongPress on the Forms element, so long presses on the native view reach the shared
 * control.
 */
using Android.Views;
using BelvoVio.Controls;
using Belvovio.Droid.Common.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(LongPressGestureRecognizer), typeof(LongPressGestureRecognizerRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(RvContentView), typeof(LongPressGestureRecognizerRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(RvCounter), typeof(LongPressGestureRecognizerRenderer))]
namespace Belvovio.Droid.Common.Controls
{
    public class LongPressGestureRecognizerRenderer : ViewRenderer
    {
        private readonly LongPressGestureRecognizerListener _listener;
        private readonly GestureDetector _detector;

        public LongPressGestureRecognizerRenderer()
        {
            _listener = new LongPressGestureRecognizerListener();
            _detector = new GestureDetector(_listener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;

            // Touch is subscribed and the callback set only on first attach, when there is no old
            // element, so later element swaps add no second Touch handler. The callback reads
            // Element at press time and casts it to LongPressGestureRecognizer.
            if (e.OldElement == null)
            {
                _listener.SetLongPressAction(() => ((LongPressGestureRecognizer)Element).HandleLongPress());
                Touch += HandleTouch;
            }
        }

        private void HandleTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }

        private void InvokeLongPress()
        {
            ((LongPressGestureRecognizer)Element).HandleLongPress();
        }

    }
}
