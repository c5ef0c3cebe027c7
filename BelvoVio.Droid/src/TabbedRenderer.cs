/*
 * Renderer for every TabbedPage. On each layout pass it posts work to the main thread. That work
 * finds the sliding_tabs TabLayout in the hosting activity and makes it scrollable for
 * RvScrollableTabbedPage and fixed for other tabbed pages, then runs the base layout.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.Design.Widget;
using Belvovio.Droid.Common;
using BelvoVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(TabbedPage), typeof(BelvoVio.Droid.TabbedRenderer))]
namespace BelvoVio.Droid
{
    public class TabbedRenderer : TabbedPageRenderer
    {
        public TabbedRenderer(Context context) : base(context)
        {
        }
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            // base.OnLayout runs inside the posted action, so it happens after the tab mode is set
            // and later than this call. Context must be a FormsAppCompatActivity, or the cast
            // throws.
            Device.BeginInvokeOnMainThread(() =>
            {
                var tabLayout = (((FormsAppCompatActivity)Context).FindViewById<TabLayout>(Belvovio.Droid.Common.Resource.Id.sliding_tabs));
                if (Element is RvScrollableTabbedPage)
                    tabLayout.TabMode = TabLayout.ModeScrollable;
                else
                    tabLayout.TabMode = TabLayout.ModeFixed;

                base.OnLayout(changed, left, top, right, bottom);

            });

        }
    }
}
