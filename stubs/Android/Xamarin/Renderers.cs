// Stand-in for Xamarin.Forms.Platform.Android: the activity that hosts a Forms application, and the renderer
// bases. A renderer is an Android view that follows its element; the device creates one per element it shows.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Emulation;
using Android.OS;
using Android.Widget;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        AView View { get; }
        event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        void SetElement(VisualElement element);
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            if (self.IsDefault) return global::Android.Graphics.Color.Black;
            return new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
        }
    }

    /// <summary>Hosts a Forms application: lifecycle into Start/Sleep/Resume, back into Forms navigation.</summary>
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        enum State { None, Create, Start, Restart, Resume, Pause, Stop }

        Application _application;
        State _previous, _current;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ToolbarResource != 0) AddContentView(Phone.Layouts.Inflate(this, ToolbarResource));
            if (TabLayoutResource != 0) AddContentView(Phone.Layouts.Inflate(this, TabLayoutResource));
            Changed(State.Create);
        }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            Phone.Load(this, application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            Changed(State.Start);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            Changed(State.Restart);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Changed(State.Resume);
        }

        protected override void OnPause()
        {
            base.OnPause();
            Changed(State.Pause);
        }

        protected override void OnStop()
        {
            base.OnStop();
            Changed(State.Stop);
        }

        /// <summary>Modal pages and navigation first; the activity finishes only when Forms did not handle back.</summary>
        public override void OnBackPressed()
        {
            if (Phone.SendBackButtonPressed(_application)) return;
            base.OnBackPressed();
        }

        void Changed(State state)
        {
            _previous = _current;
            _current = state;
            if (_application == null) return;
            if (_previous == State.Create && _current == State.Start) _application.SendStart();
            else if (_previous == State.Restart && _current == State.Start) _application.SendResume();
            else if (_previous == State.Pause && _current == State.Stop) _application.SendSleep();
        }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        AView IVisualElementRenderer.View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        /// <summary>
        /// Only the PropertyChanged subscription is moved and the events are raised here, whereas
        /// Xamarin.Forms' renderer also sets up layout tracking and renderers for child elements.
        /// </summary>
        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(old, element));
        }

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public ViewRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        public ViewRenderer() : base(Forms.Context) { }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// Only the control is swapped as the child view here, whereas Xamarin.Forms also applies
        /// the element's enabled state, flow direction and layout parameters to the new control.
        /// </summary>
        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            AddView(control);
        }
    }

    public class ViewRenderer : ViewRenderer<View, AView>
    {
        public ViewRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        public ViewRenderer() { }
    }

    /// <summary>An EditText that shows the editor's text and placeholder, and hands typed text back.</summary>
    public class EditorRenderer : ViewRenderer<Editor, EditText>
    {
        public EditorRenderer(Context context) : base(context) { }

        /// <summary>
        /// Only Text and Placeholder are copied to the control, and only Text is followed
        /// afterwards, whereas Xamarin.Forms' EditorRenderer also applies font, text color,
        /// keyboard and max length.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null) SetNativeControl(new EditText(Context));
            Control.Text = e.NewElement.Text;
            Control.Hint = e.NewElement.Placeholder;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Editor.TextProperty.PropertyName && Control != null) Control.Text = Element.Text;
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// This renderer adds nothing to the base one here, whereas Xamarin.Forms' AppCompat
    /// TabbedPageRenderer builds the tab layout and the views of the child pages.
    /// </summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context) { }
    }
}
