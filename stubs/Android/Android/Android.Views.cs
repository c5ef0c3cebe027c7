// Stand-in for Mono.Android: android.view. Views form a plain tree; touches go through Touch, then OnTouchEvent.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Views
{
    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1,
        Inherit = 2,
        Locale = 3,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
    }

    public class MotionEvent : Java.Lang.Object
    {
        float _x, _y;

        public MotionEventActions Action { get; private set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }

        public float GetX() => _x;
        public float GetY() => _y;

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            // The meta state is dropped here, while Android keeps it on the event.
            return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, _x = x, _y = y };
        }
    }

    public class View : Java.Lang.Object
    {
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        int _left, _top, _right, _bottom;
        bool _laidOut;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        /// <summary>
        /// This starts at 0 here, so FindViewById(0) matches any view without an id; Android starts
        /// at -1 (NO_ID) and never matches that.
        /// </summary>
        public int Id { get; set; }
        public string ContentDescription { get; set; }
        public Graphics.Drawables.Drawable Background { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public ViewStates Visibility { get; set; }
        public ViewGroup Parent { get; internal set; }

        public int Left => _left;
        public int Top => _top;
        public int Width => _right - _left;
        public int Height => _bottom - _top;

        public event EventHandler<TouchEventArgs> Touch;

        internal bool HasTouchListeners => Touch != null;

        /// <summary>Touch listeners first; the view's own OnTouchEvent when none handled it.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public void Layout(int l, int t, int r, int b)
        {
            var changed = !_laidOut || l != _left || t != _top || r != _right || b != _bottom;
            _laidOut = true;
            _left = l;
            _top = t;
            _right = r;
            _bottom = b;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        public T FindViewById<T>(int id) where T : View
        {
            if (Id == id && this is T found) return found;
            if (this is ViewGroup g)
            {
                foreach (var child in g.Children)
                {
                    var hit = child.FindViewById<T>(id);
                    if (hit != null) return hit;
                }
            }
            return null;
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => Children.Count;

        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;

        public virtual void AddView(View child)
        {
            // A child that already has a parent is moved here; Android throws
            // IllegalStateException until the child is removed from that parent first.
            child.Parent?.RemoveView(child);
            Children.Add(child);
            child.Parent = this;
        }

        public virtual void RemoveView(View child)
        {
            if (Children.Remove(child)) child.Parent = null;
        }

        /// <summary>Lays every child out over the whole of this group.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            foreach (var child in Children) child.Layout(0, 0, right - left, bottom - top);
        }
    }

    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            void OnLongPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnDown(MotionEvent e) => false;
            public virtual void OnLongPress(MotionEvent e) { }
            public virtual bool OnSingleTapUp(MotionEvent e) => false;
        }

        /// <summary>How long a finger must stay down before it is a long press (ViewConfiguration's default).</summary>
        public const int LongPressTimeout = 500;

        readonly IOnGestureListener _listener;
        readonly Handler _handler;
        Action _pendingLongPress;
        bool _longPressed;

        public GestureDetector(IOnGestureListener listener)
        {
            _listener = listener;
            _handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);
        }

        public GestureDetector(Context context, IOnGestureListener listener) : this(listener) { }

        public bool OnTouchEvent(MotionEvent e)
        {
            // Move is ignored here, so moving the finger never cancels a pending long press;
            // Android cancels it once the finger leaves the touch slop.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    Cancel();
                    _longPressed = false;
                    _pendingLongPress = () =>
                    {
                        _pendingLongPress = null;
                        _longPressed = true;
                        _listener.OnLongPress(e);
                    };
                    _handler.PostDelayed(_pendingLongPress, LongPressTimeout);
                    return _listener.OnDown(e);
                case MotionEventActions.Up:
                    Cancel();
                    return !_longPressed && _listener.OnSingleTapUp(e);
                case MotionEventActions.Cancel:
                    Cancel();
                    return false;
            }
            return false;
        }

        void Cancel()
        {
            if (_pendingLongPress != null) _handler.RemoveCallbacks(_pendingLongPress);
            _pendingLongPress = null;
        }
    }
}
