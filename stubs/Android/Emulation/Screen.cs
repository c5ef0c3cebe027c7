// Stand-in device: draws the app's current Forms page as numbered lines of text, creates the renderers for what
// it shows (exported ones through Xamarin.Forms' Registrar, a plain one otherwise), sends Appearing and
// Disappearing as pages come and go, and keeps what each number does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Android.Views;
using View = Xamarin.Forms.View;
using AView = Android.Views.View;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Android.Emulation
{
    /// <summary>
    /// Walks the shown pages' element trees into numbered text lines, each holding the action that
    /// a tap or typed text performs, and creates and lays out a renderer for every element it
    /// visits. Sync sends appearing and disappearing and lays out the pages. Render rebuilds the
    /// lines and picks which layer's lines take the numbers.
    /// </summary>
    sealed class Screen
    {
        public sealed class Line
        {
            public string Text;
            public Action Tap;
            public Action<string> Type;
            public AView Touched;
            public bool Enabled = true;
        }

        sealed class PlainRenderer : VisualElementRenderer<VisualElement>
        {
            public PlainRenderer(Content.Context context) : base(context) { }
        }

        readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> _renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        readonly Dictionary<IVisualElementRenderer, Rectangle> _laidOut = new Dictionary<IVisualElementRenderer, Rectangle>();
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _itemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        readonly HashSet<Cell> _appearedCells = new HashSet<Cell>();
        List<Page> _shown = new List<Page>();

        public List<Line> Lines { get; } = new List<Line>();
        public TabbedPage Tabs { get; private set; }
        public List<Line> Toolbar { get; } = new List<Line>();

        static Application App => Phone.Application ?? Application.Current;

        /// <summary>The pages on screen, outermost first: the top modal page or the main page, then each container's current page.</summary>
        public static List<Page> DisplayedPages()
        {
            var chain = new List<Page>();
            var main = App?.MainPage;
            if (main == null) return chain;
            var modals = main.Navigation.ModalStack;
            Page p = modals.Count > 0 ? modals[modals.Count - 1] : main;
            while (p != null && !chain.Contains(p))
            {
                chain.Add(p);
                if (p is FlyoutPage f) p = f.IsPresented ? f.Flyout : f.Detail;
                else if (p is IPageContainer<Page> c) p = c.CurrentPage;
                else p = null;
            }
            return chain;
        }

        /// <summary>Whether the app shows it is working: a loading dialog, or a busy page.</summary>
        public bool Busy { get; private set; }

        /// <summary>On the main thread: appearing/disappearing, layout and renderers for what is shown.</summary>
        public void Sync()
        {
            var chain = DisplayedPages();
            Busy = chain.Any(p => p.IsBusy) || Overlays.All.Any(o => o.Modal && !o.Cancelable);
            foreach (var gone in _shown.Where(p => !chain.Contains(p)).Reverse()) gone.SendDisappearing();
            foreach (var page in chain.Where(p => !_shown.Contains(p))) page.SendAppearing();
            _shown = chain;
            if (chain.Count == 0) return;
            chain[0].Layout(new Rectangle(0, 0, Phone.ScreenWidth, Phone.ScreenHeight));
            Build(chain, false);
            var popup = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null) return;
            popup.Layout(new Rectangle(0, 0, Phone.ScreenWidth, Phone.ScreenHeight));
            Renderer(popup);
            if (popup.Content != null) Walk(popup.Content, 0, false);
        }

        /// <summary>What the numbers stand for: the top layer (a dialog, else a popup, else the page with its toolbar).</summary>
        public List<Line> Interactive { get; private set; } = new List<Line>();

        public string Render()
        {
            var sb = new StringBuilder();
            var label = Phone.Manifest.Label ?? Phone.Manifest.Package;
            sb.AppendLine(Rule("=", " " + label + " "));
            Lines.Clear();
            Toolbar.Clear();
            Interactive = new List<Line>();
            Tabs = null;
            if (Phone.Crash != null)
            {
                sb.AppendLine(label + " has stopped.");
                sb.AppendLine("  " + Phone.Crash.GetType().Name + ": " + Phone.Crash.Message);
                return sb.AppendLine(Rule("=", "")).ToString();
            }
            if (Phone.Closed)
            {
                sb.AppendLine("(home screen: " + label + " is closed)");
                return sb.AppendLine(Rule("=", "")).ToString();
            }
            if (Phone.Top is OtherAppScreen other)
            {
                sb.AppendLine("(" + other.App.Name + " is open: " + other.App.Summary + ")");
                foreach (var choice in other.App.Choices ?? new List<(string Text, Content.Intent Result)>())
                    Interactive.Add(new Line { Text = "row      " + choice.Text, Tap = () => Phone.Pick(other, choice.Text, choice.Result) });
                Write(sb, Interactive, true, 0);
                sb.AppendLine("back returns to " + label);
                return sb.AppendLine(Rule("=", "")).ToString();
            }
            var chain = DisplayedPages();
            if (chain.Count == 0)
            {
                sb.AppendLine("(starting...)");
                return sb.AppendLine(Rule("=", "")).ToString();
            }
            var overlays = Overlays.All;
            var dialog = overlays.LastOrDefault(o => o.Modal);
            var popup = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault();

            Build(chain, true);
            var page = Toolbar.Concat(Lines).ToList();
            var nav = chain.OfType<NavigationPage>().LastOrDefault();
            var title = (nav != null ? nav.CurrentPage?.Title : null) ?? chain.AsEnumerable().Reverse().Select(p => p.Title).FirstOrDefault(t => !string.IsNullOrEmpty(t)) ?? "";
            sb.AppendLine((nav != null && nav.Navigation.NavigationStack.Count > 1 ? "<- " : "") + title + (chain.Any(p => p.IsBusy) ? "   (busy)" : ""));
            var pageNumbered = dialog == null && popup == null;
            if (Toolbar.Count > 0)
                sb.AppendLine("toolbar: " + string.Join("  ", Toolbar.Select((t, i) => (pageNumbered ? "[" + (i + 1) + "] " : "") + t.Text)));
            if (Tabs != null)
                sb.AppendLine("tabs: " + string.Join("  ", Tabs.Children.Select((t, i) => (t == Tabs.CurrentPage ? "<" + (i + 1) + " " + t.Title + ">" : (i + 1) + " " + t.Title))));
            sb.AppendLine(Rule("-", ""));
            Write(sb, page.Skip(Toolbar.Count), pageNumbered, Toolbar.Count);
            if (pageNumbered) Interactive = page;

            if (popup != null)
            {
                Lines.Clear();
                Renderer(popup);
                if (popup.Content != null) Walk(popup.Content, 0, false);
                sb.AppendLine(Rule("-", " popup " + (popup.Title ?? "") + " "));
                Write(sb, Lines, dialog == null, 0);
                if (dialog == null) Interactive = Lines.ToList();
            }
            foreach (var toast in overlays.Where(o => !o.Modal)) sb.AppendLine("  (toast) " + toast.Message);
            if (dialog != null)
            {
                sb.AppendLine(Rule("-", " dialog "));
                if (!string.IsNullOrEmpty(dialog.Title)) sb.AppendLine("  " + dialog.Title);
                if (!string.IsNullOrEmpty(dialog.Message)) sb.AppendLine("  " + dialog.Message.Replace("\n", "\n  "));
                foreach (var item in dialog.Items)
                {
                    var it = item;
                    Interactive.Add(it.IsInput
                        ? new Line { Text = "input    " + (it.Text ?? "") + ": " + (string.IsNullOrEmpty(it.Value) ? "(empty)" : it.Value), Type = v => { it.Value = v; it.Typed?.Invoke(v); } }
                        : new Line { Text = "button   [ " + it.Text + " ]", Tap = it.Tap });
                }
                Write(sb, Interactive, true, 0);
            }
            return sb.AppendLine(Rule("=", "")).ToString();
        }

        static void Write(StringBuilder sb, IEnumerable<Line> lines, bool numbered, int first)
        {
            var n = first;
            foreach (var l in lines)
                sb.AppendLine((numbered ? ("[" + ++n + "]").PadLeft(5) : "    -") + " " + l.Text + (l.Enabled ? "" : " (disabled)"));
        }

        static string Rule(string c, string text)
        {
            const int width = 60;
            var left = Math.Max(2, (width - text.Length) / 2);
            var s = string.Concat(Enumerable.Repeat(c, left)) + text;
            return s + string.Concat(Enumerable.Repeat(c, Math.Max(2, width - s.Length)));
        }

        /// <summary>The numbered lines (when writing) and renderers (always) of the shown pages.</summary>
        void Build(List<Page> chain, bool write)
        {
            _write = write;
            foreach (var page in chain)
            {
                Renderer(page);
                if (page is TabbedPage t)
                {
                    Tabs = t;
                    // As Android's tab pager, every tab's page is built while the tabs are shown, not only the current one.
                    foreach (var tab in t.Children.OfType<ContentPage>().Where(c => c != t.CurrentPage && c.Content != null)) Prepare(tab.Content);
                }
                if (write)
                {
                    foreach (var item in page.ToolbarItems.Where(ti => !Toolbar.Any(l => l.Text == ti.Text)))
                    {
                        var ti = item;
                        Toolbar.Add(new Line { Text = ti.Text ?? ImageName(ti.IconImageSource), Tap = () => ((IMenuItemController)ti).Activate(), Enabled = ti.IsEnabled });
                    }
                }
                if (page is FlyoutPage f && write)
                    Add(0, "menu     " + (f.IsPresented ? "(close)" : "(open)"), () => f.IsPresented = !f.IsPresented);
            }
            if (chain.Last() is ContentPage cp && cp.Content != null) Walk(cp.Content, 0, false);
        }

        bool _write;

        void Prepare(Element e)
        {
            if (e is VisualElement ve) Renderer(ve);
            foreach (var child in ((IElementController)e).LogicalChildren) Prepare(child);
        }

        void Add(int depth, string text, Action tap = null, Action<string> type = null, bool enabled = true, VisualElement element = null)
        {
            if (!_write) return;
            AView touched = null;
            if (element != null && _renderers.TryGetValue(element, out var r) && r != null && r.View.HasTouchListeners)
            {
                touched = r.View;
                var inner = tap;
                tap = () => { Touch(touched, MotionEventActions.Down); Touch(touched, MotionEventActions.Up); inner?.Invoke(); };
            }
            Lines.Add(new Line { Text = new string(' ', depth * 2) + text, Tap = tap, Type = type, Enabled = enabled, Touched = touched });
        }

        /// <summary>A finger going down on (or up from) the middle of the view.</summary>
        public static void Touch(AView v, MotionEventActions action)
        {
            // Down and up share one timestamp and one spot, so the tap takes no time and does not
            // move, unlike a real tap, which has time between the two events.
            var t = Environment.TickCount64;
            v.DispatchTouchEvent(MotionEvent.Obtain(t, t, action, v.Width / 2f, v.Height / 2f, 0));
        }

        void Walk(Element e, int depth, bool inRow)
        {
            var ve = e as VisualElement;
            if (ve != null && !ve.IsVisible) return;
            if (ve != null) Renderer(ve);
            var en = ve?.IsEnabled ?? true;
            var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>();
            Action tapGestures = taps.Count == 0 ? null : (Action)(() => taps.ForEach(g => g.SendTapped((View)e)));
            switch (e)
            {
                case Label l:
                    if (!inRow || tapGestures != null) Add(depth, "label    " + TextOf(l), tapGestures, null, en, l);
                    return;
                case Button b:
                    Add(depth, "button   [ " + b.Text + " ]", () => { b.SendPressed(); b.SendReleased(); b.SendClicked(); }, null, en, b);
                    return;
                case ImageButton ib:
                    Add(depth, "button   [ " + ImageName(ib.Source) + " ]", () => { ib.SendPressed(); ib.SendReleased(); ib.SendClicked(); }, null, en, ib);
                    return;
                case Entry entry:
                    // A tap sends Completed rather than focusing the entry. Typing replaces the
                    // whole text at once, so TextChanged fires once instead of once per keystroke
                    // as with the Android keyboard. This code never raises Focused or Unfocused.
                    Add(depth, "entry    " + Field(entry.Placeholder, entry.Text, entry.IsPassword), entry.SendCompleted, entry.IsReadOnly ? null : (Action<string>)(v => entry.Text = v), en, entry);
                    return;
                case Editor editor:
                    // As with Entry, a tap sends Completed, which a real Editor raises when it
                    // loses focus.
                    Add(depth, "editor   " + Field(editor.Placeholder, editor.Text, false), editor.SendCompleted, editor.IsReadOnly ? null : (Action<string>)(v => editor.Text = v), en, editor);
                    return;
                case SearchBar search:
                    Add(depth, "search   " + Field(search.Placeholder, search.Text, false), search.OnSearchButtonPressed, v => search.Text = v, en, search);
                    return;
                case Switch sw:
                    Add(depth, "switch   " + (sw.IsToggled ? "on" : "off"), () => sw.IsToggled = !sw.IsToggled, null, en, sw);
                    return;
                case CheckBox cb:
                    Add(depth, "checkbox " + (cb.IsChecked ? "[x]" : "[ ]"), () => cb.IsChecked = !cb.IsChecked, null, en, cb);
                    return;
                case Picker pk:
                    Add(depth, "picker   " + (string.IsNullOrEmpty(pk.Title) ? "" : pk.Title + ": ") + (pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? pk.Items[pk.SelectedIndex] : "(none)"),
                        () => ChoosePicker(pk), v => SelectPicker(pk, v), en, pk);
                    return;
                case DatePicker dp:
                    Add(depth, "date     " + dp.Date.ToString(string.IsNullOrEmpty(dp.Format) ? "d" : dp.Format, CultureInfo.CurrentCulture), null,
                        v => { if (DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) dp.Date = d; }, en, dp);
                    return;
                case TimePicker tp:
                    Add(depth, "time     " + tp.Time.ToString(@"hh\:mm"), null, v => { if (TimeSpan.TryParse(v, out var t)) tp.Time = t; }, en, tp);
                    return;
                case Stepper st:
                    // A tap only steps up, capped at Maximum; the real stepper's minus button has
                    // no counterpart here, so going down needs a typed value.
                    Add(depth, "stepper  " + st.Value, () => st.Value = Math.Min(st.Maximum, st.Value + st.Increment), v => { if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) st.Value = d; }, en, st);
                    return;
                case Slider sl:
                    Add(depth, "slider   " + sl.Value, null, v => { if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) sl.Value = d; }, en, sl);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) Add(depth, "(loading...)", null, null, en, ai);
                    return;
                case Image img:
                    if (!inRow || tapGestures != null) Add(depth, "image    " + ImageName(img.Source), tapGestures, null, en, img);
                    return;
                case WebView web:
                    Add(depth, "web      " + ((web.Source as UrlWebViewSource)?.Url ?? "(html)"), null, null, en, web);
                    return;
                case BoxView _:
                    return;
                case ListView lv:
                    WalkList(lv, depth);
                    return;
                case ItemsView iv:
                    WalkItems(iv, depth);
                    return;
            }
            if (ve != null && _renderers.TryGetValue(ve, out var native) && (native?.View as ViewGroup)?.GetChildAt(0) is Widget.TimePicker picker)
            {
                Add(depth, "time     " + ((int)picker.CurrentHour).ToString("00") + ":" + ((int)picker.CurrentMinute).ToString("00"), null,
                    v => { if (TimeSpan.TryParse(v, out var t)) { picker.CurrentHour = (Java.Lang.Integer)t.Hours; picker.CurrentMinute = (Java.Lang.Integer)t.Minutes; } }, en, ve);
                return;
            }
            var children = ((IElementController)e).LogicalChildren;
            var touched = ve != null && _renderers.TryGetValue(ve, out var r) && r != null && r.View.HasTouchListeners;
            if (tapGestures != null || touched || (children.Count == 0 && !(e is Layout)))
            {
                var summary = string.Join(" | ", Texts(e).Take(4));
                Add(depth, (tapGestures != null || touched ? "tap area " : e.GetType().Name + " ") + summary, tapGestures, null, en, ve);
                if (tapGestures != null || touched) depth++;
            }
            foreach (var child in children.ToList()) Walk(child, depth, inRow || tapGestures != null || touched);
        }

        void WalkList(ListView lv, int depth)
        {
            if (lv.HeaderElement != null) Walk(lv.HeaderElement, depth, false);
            var items = (ITemplatedItemsList<Cell>)lv.TemplatedItems;
            var rows = 0;
            if (lv.IsGroupingEnabled)
            {
                var groups = (IReadOnlyList<Cell>)lv.TemplatedItems;
                for (var g = 0; g < groups.Count; g++)
                {
                    var group = items.GetGroup(g);
                    if (group.HeaderContent != null) Add(depth, "group    " + CellText(group.HeaderContent));
                    var cells = (IReadOnlyList<Cell>)group;
                    for (var i = 0; i < cells.Count; i++)
                    {
                        var gi = g; var ii = i; var cell = cells[i];
                        Row(lv, cell, depth + 1, () => lv.NotifyRowTapped(gi, ii, cell), rows++);
                    }
                }
            }
            else
            {
                var cells = (IReadOnlyList<Cell>)lv.TemplatedItems;
                for (var i = 0; i < cells.Count; i++)
                {
                    var ii = i; var cell = cells[i];
                    Row(lv, cell, depth, () => lv.NotifyRowTapped(ii, cell), rows++);
                }
            }
            if (rows == 0) Add(depth, "list     (empty)");
            if (lv.FooterElement != null) Walk(lv.FooterElement, depth, false);
        }

        /// <summary>Rows in the first screenful are told they appear, as a real list tells the rows it draws.</summary>
        void Row(ListView lv, Cell cell, int depth, Action tap, int index)
        {
            // Only the first twelve rows get ItemAppearing, each of them once, and this code never
            // sends ItemDisappearing. A real ListView raises both again as rows scroll in and out.
            if (index < 12 && _appearedCells.Add(cell)) lv.SendCellAppearing(cell);
            Add(depth, "row      " + CellText(cell), tap, null, cell.IsEnabled && lv.IsEnabled);
            if (cell is ViewCell vc && vc.View != null) Walk(vc.View, depth + 1, true);
        }

        void WalkItems(ItemsView iv, int depth)
        {
            var views = _itemViews.GetOrCreateValue(iv);
            var items = iv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            // A non-string EmptyView shows only as "(empty)", and its view is neither walked nor
            // given a renderer, whereas CollectionView displays that view.
            if (items.Count == 0 && iv.EmptyView != null) Add(depth, "list     " + (iv.EmptyView is string s ? s : "(empty)"));
            foreach (var item in items)
            {
                if (!views.TryGetValue(item, out var view))
                {
                    var template = iv.ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, iv) : iv.ItemTemplate;
                    view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    iv.AddLogicalChild(view);
                    views[item] = view;
                }
                var it = item;
                // Any selection mode but None sets SelectedItem, so in Multiple mode SelectedItems
                // is left as it was. In CollectionView, a tap in that mode toggles the item in
                // SelectedItems.
                Action tap = iv is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None ? () => sv.SelectedItem = it : (Action)null;
                Add(depth, "row      " + string.Join(" | ", Texts(view)), tap, null, iv.IsEnabled);
                Walk(view, depth + 1, true);
            }
        }

        void ChoosePicker(Picker pk)
        {
            var o = new Overlay(pk.Title, null);
            for (var i = 0; i < pk.Items.Count; i++)
            {
                var index = i;
                o.Button(pk.Items[i], () => pk.SelectedIndex = index);
            }
            Overlays.Show(o.OnCancel(null));
        }

        static void SelectPicker(Picker pk, string value)
        {
            var i = pk.Items.IndexOf(value);
            if (i < 0 && int.TryParse(value, out var n) && n >= 1 && n <= pk.Items.Count) i = n - 1;
            if (i >= 0) pk.SelectedIndex = i;
        }

        /// <summary>The renderer of a shown element: created once, laid out again when its place changes.</summary>
        void Renderer(VisualElement element)
        {
            if (!_renderers.TryGetValue(element, out var renderer))
            {
                renderer = Create(element);
                _renderers.Add(element, renderer);
                if (renderer == null) return;
                Forms.SendViewInitialized(element, (renderer.View as ViewGroup)?.GetChildAt(0) ?? renderer.View);
            }
            if (renderer == null) return;
            var bounds = element.Bounds;
            for (var p = element.Parent as VisualElement; p != null; p = p.Parent as VisualElement) bounds = bounds.Offset(p.X, p.Y);
            if (_laidOut.TryGetValue(renderer, out var last) && last == bounds) return;
            _laidOut[renderer] = bounds;
            var d = Phone.Density;
            renderer.View.Layout((int)(bounds.X * d), (int)(bounds.Y * d), (int)(bounds.Right * d), (int)(bounds.Bottom * d));
        }

        static readonly System.Reflection.PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled");

        /// <summary>As the Android platform does: the element is marked as shown on a platform (so it measures, and a page's
        /// alerts go out), then gets its renderer.</summary>
        static IVisualElementRenderer Create(VisualElement element)
        {
            var context = Forms.Context ?? Phone.FormsActivity;
            PlatformEnabled.SetValue(element, true);
            try
            {
                var type = Registrar.Registered.GetHandlerType(element.GetType());
                IVisualElementRenderer r;
                if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                {
                    var withContext = type.GetConstructor(new[] { typeof(Content.Context) });
                    r = (IVisualElementRenderer)(withContext != null ? withContext.Invoke(new object[] { context }) : Activator.CreateInstance(type));
                }
                else r = new PlainRenderer(context);
                r.SetElement(element);
                return r;
            }
            catch (Exception ex)
            {
                // A failing renderer is logged, and the element stays without one for good because
                // null is cached. Xamarin.Forms' Android platform lets the exception propagate.
                Util.Log.Error("FormsRenderer", "renderer for " + element.GetType().Name + " failed: " + ex);
                return null;
            }
        }

        static string Field(string placeholder, string text, bool password)
        {
            var value = string.IsNullOrEmpty(text) ? "(empty)" : password ? new string('*', text.Length) : text;
            return (string.IsNullOrEmpty(placeholder) ? "" : placeholder + ": ") + value;
        }

        static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case FontImageSource g: return g.Glyph;
                case null: return "(none)";
                default: return "image";
            }
        }

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell t: return t.Text + (string.IsNullOrEmpty(t.Detail) ? "" : " - " + t.Detail);
                case SwitchCell s: return s.Text + ": " + (s.On ? "on" : "off");
                case EntryCell e: return e.Label + ": " + e.Text;
                case ViewCell v: return v.View == null ? "" : string.Join(" | ", Texts(v.View));
                default: return cell?.ToString();
            }
        }

        /// <summary>The texts shown inside an element, in order.</summary>
        static IEnumerable<string> Texts(Element e)
        {
            if (e is VisualElement ve && !ve.IsVisible) yield break;
            var t = TextOf(e);
            if (!string.IsNullOrEmpty(t)) yield return t;
            if (e is ListView || e is ItemsView) yield break;
            foreach (var c in ((IElementController)e).LogicalChildren)
                foreach (var s in Texts(c)) yield return s;
        }

        public static string TextOf(Element e)
        {
            switch (e)
            {
                case Label l: return l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                case Button b: return b.Text;
                case Entry en: return string.IsNullOrEmpty(en.Text) ? en.Placeholder : en.IsPassword ? new string('*', en.Text.Length) : en.Text;
                case Editor ed: return string.IsNullOrEmpty(ed.Text) ? ed.Placeholder : ed.Text;
                case SearchBar sb: return string.IsNullOrEmpty(sb.Text) ? sb.Placeholder : sb.Text;
                case Picker p: return p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : p.Title;
                default: return null;
            }
        }
    }
}
