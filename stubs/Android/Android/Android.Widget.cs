// Stand-in for Mono.Android: android.widget, android.graphics and the support libraries' widgets the app names.
using System;
using Android.Content;
using Android.Views;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        /// <summary>
        /// The stub never converts the layout size unit, so the default is the plain number 14.
        /// </summary>
        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        public static readonly Color Black = new Color(0, 0, 0, 255);
        public static readonly Color Transparent = new Color(0, 0, 0, 0);

        public override string ToString() => "#" + ((uint)ToArgb()).ToString("X8");
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
    }

    public class Typeface : Java.Lang.Object
    {
        Typeface(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static readonly Typeface Default = new Typeface("sans-serif");

        /// <summary>
        /// The style is ignored here and only the family name is kept. Android instead returns a
        /// typeface with the requested bold or italic style.
        /// </summary>
        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName);

        /// <summary>The font file must be among the app's assets, or this throws as Android does.</summary>
        public static Typeface CreateFromAsset(Content.Res.AssetManager mgr, string path)
        {
            if (!mgr.Exists(path)) throw new Java.Lang.RuntimeException("Font asset not found " + path);
            return new Typeface(path);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        public Color FillColor { get; private set; }

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetColor(Color color) => FillColor = color;
    }
}

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public string Hint { get; set; }
        public Graphics.Color HintTextColor { get; private set; }
        public Graphics.Typeface Typeface { get; set; } = Graphics.Typeface.Default;
        public float TextSize { get; set; } = 14;
        public int MaxLines { get; private set; } = int.MaxValue;

        public void SetHintTextColor(Graphics.Color color) => HintTextColor = color;

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class NumberPicker : ViewGroup
    {
        public NumberPicker(Context context) : base(context) { }

        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Value is stored exactly as given here. Android keeps it between MinValue and MaxValue,
        /// clamping or wrapping it on set.
        /// </summary>
        public int Value { get; set; }
    }

    /// <summary>Hour and minute, raising TimeChanged whenever either changes.</summary>
    public class TimePicker : FrameLayout
    {
        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }
            public int Minute { get; }
        }

        int _hour = DateTime.Now.Hour, _minute = DateTime.Now.Minute;

        public TimePicker(Context context) : base(context) { }

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public bool Is24HourView { get; private set; }

        public Java.Lang.Integer CurrentHour
        {
            get => (Java.Lang.Integer)_hour;
            set => Set((int)value, _minute);
        }

        public Java.Lang.Integer CurrentMinute
        {
            get => (Java.Lang.Integer)_minute;
            set => Set(_hour, (int)value);
        }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView) => Is24HourView = (bool)is24HourView;

        void Set(int hour, int minute)
        {
            if (hour == _hour && minute == _minute) return;
            _hour = hour;
            _minute = minute;
            TimeChanged?.Invoke(this, new TimeChangedEventArgs(hour, minute));
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }

        public string Title { get; set; }
    }
}

namespace Android.Support.Design.Widget
{
    public class TabLayout : ViewGroup
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;

        public TabLayout(Context context) : base(context) { }

        public int TabMode { get; set; } = ModeFixed;
    }
}
