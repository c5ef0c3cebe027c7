using Xamarin.Forms;

namespace BelvoVio.Component
{
    /// <summary>
    /// A toolbar item that can be hidden. Toolbar items have no visibility of their own, so a
    /// hidden item is taken off its page's toolbar and put back at the end when shown again.
    /// The toolbar is changed after the current change ends, since a binding context change
    /// sets IsVisible while the page walks its toolbar items.
    /// </summary>
    public class RvToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(RvToolbarItem), true, propertyChanged: OnIsVisibleChanged);

        private Page _page;

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // The page is remembered because a removed item loses its parent. An item hidden
            // before it reached the page is taken off after the page has finished adding it.
            if (Parent is Page page)
            {
                _page = page;
                if (!IsVisible)
                    Device.BeginInvokeOnMainThread(() => Show(IsVisible));
            }
        }

        private static void OnIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var item = (RvToolbarItem)bindable;
            Device.BeginInvokeOnMainThread(() => item.Show(item.IsVisible));
        }

        private void Show(bool visible)
        {
            if (_page == null)
                return;

            var shown = _page.ToolbarItems.Contains(this);
            if (visible && !shown)
                _page.ToolbarItems.Add(this);
            else if (!visible && shown)
                _page.ToolbarItems.Remove(this);
        }
    }
}
