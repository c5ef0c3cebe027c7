// Stand-in device: the app's resources. The app's generated Resource class names each id; the layout files it
// ships in Resources/layout are inflated into views.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;

namespace Android.Emulation
{
    /// <summary>
    /// Finds a layout's name in the app's Resource class by reflection and builds views from its
    /// XML file.
    /// </summary>
    public sealed class ResourceLayouts
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        /// <summary>The name of a resource id of a kind ("Layout", "Id"), from the app's Resource class.</summary>
        public string NameOf(string kind, int id)
        {
            return Kind(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
        }

        public int IdOf(string kind, string name)
        {
            var f = Kind(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            return f == null ? 0 : (int)f.GetValue(null);
        }

        static Type Kind(string kind)
        {
            return Phone.App?.GetTypes().FirstOrDefault(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
        }

        public View Inflate(Context context, int layoutId)
        {
            var name = NameOf("Layout", layoutId) ?? throw new Exception("Resources$NotFoundException: Resource ID #0x" + layoutId.ToString("x"));
            var dir = Path.Combine(Phone.AppDirectory ?? "", "Resources", "layout");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) : null;
            if (file == null) throw new Exception("Resources$NotFoundException: layout/" + name);
            return Create(context, XDocument.Load(file).Root);
        }

        View Create(Context context, XElement e)
        {
            var type = ViewType(e.Name.LocalName);
            var view = (View)Activator.CreateInstance(type, context);
            // Only android:id is read; Android's inflater also applies the other attributes.
            var id = (string)e.Attribute(AndroidNs + "id");
            if (id != null) view.Id = IdOf("Id", id.Substring(id.IndexOf('/') + 1));
            foreach (var child in e.Elements())
            {
                if (view is ViewGroup g) g.AddView(Create(context, child));
            }
            return view;
        }

        /// <summary>"android.support.design.widget.TabLayout" is Android.Support.Design.Widget.TabLayout; a bare name is a widget.</summary>
        static Type ViewType(string tag)
        {
            var dotted = tag.Contains('.') ? tag : "android.widget." + tag;
            var clr = string.Join(".", dotted.Split('.').Select(s => char.ToUpperInvariant(s[0]) + s.Substring(1)));
            // An unknown tag gives a ViewGroup here; Android's inflater throws InflateException.
            return typeof(View).Assembly.GetType(clr) ?? (tag == "View" ? typeof(View) : typeof(ViewGroup));
        }
    }
}
