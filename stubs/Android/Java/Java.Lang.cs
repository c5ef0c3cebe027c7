// Stand-in for Mono.Android: the java.lang types the app uses, over their .NET counterparts.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, unlike Mono.Android, where it releases the object's
        /// handle to its Java peer.
        /// </summary>
        public virtual void Dispose() { }
    }

    public class Thread : Object
    {
        readonly System.Threading.Thread _thread;

        public Thread(System.Threading.Thread thread)
        {
            _thread = thread;
        }

        public long Id => _thread.ManagedThreadId;

        public string Name => _thread.Name;

        public static Thread CurrentThread()
        {
            return new Thread(System.Threading.Thread.CurrentThread);
        }
    }

    public sealed class Integer : Object
    {
        readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public int IntValue() => _value;

        public static explicit operator Integer(int value) => new Integer(value);

        public static explicit operator int(Integer value) => value._value;

        public override string ToString() => _value.ToString();
    }

    public sealed class Boolean : Object
    {
        public static readonly Boolean True = new Boolean(true);
        public static readonly Boolean False = new Boolean(false);
        readonly bool _value;

        public Boolean(bool value)
        {
            _value = value;
        }

        public bool BooleanValue() => _value;

        public static explicit operator bool(Boolean value) => value._value;

        public override string ToString() => _value ? "true" : "false";
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message) { }
    }

    public class RuntimeException : Throwable
    {
        public RuntimeException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    /// <summary>
    /// java.util.Locale; Default follows the device's language (the current UI culture).
    /// </summary>
    public sealed class Locale : Java.Lang.Object
    {
        readonly System.Globalization.CultureInfo _culture;

        Locale(System.Globalization.CultureInfo culture)
        {
            _culture = culture;
        }

        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentUICulture);

        public static Locale[] GetAvailableLocales() =>
            System.Array.ConvertAll(System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures), c => new Locale(c));

        public string Language => _culture.TwoLetterISOLanguageName;

        /// <summary>
        /// For a culture with an empty name this stub gives en_US, where Java's root locale prints
        /// as an empty string.
        /// </summary>
        public override string ToString() => string.IsNullOrEmpty(_culture.Name) ? "en_US" : _culture.Name.Replace("-", "_");
    }
}

namespace Java.IO
{
    /// <summary>java.io.File: a path on the device.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            // GetFullPath here also resolves "." and ".." segments, which Java's getAbsolutePath
            // leaves in place.
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
