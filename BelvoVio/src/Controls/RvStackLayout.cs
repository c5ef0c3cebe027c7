/*
 * Exposes ItemsSource and ItemTemplate as ordinary bindable properties so a page can bind them
 * directly. Each change callback copies the new value onto BindableLayout's attached properties of
 * this same layout, and BindableLayout then builds one child per item. The getters read only this
 * class's own properties, never the attached ones.
 */
using System.Collections;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// A StackLayout that shows one ItemTemplate view for each item of ItemsSource, kept in step
    /// with the source through Xamarin.Forms' BindableLayout.
    /// </summary>
    public class RvStackLayout : StackLayout
    {
        /// <summary>
        /// The callback runs only when the value really changes, so setting the same collection
        /// again does not re-forward it, and setting null forwards null.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RvStackLayout), null,
            propertyChanged: (layout, oldValue, newValue) => BindableLayout.SetItemsSource(layout, (IEnumerable)newValue));

        /// <summary>
        /// Same forwarding as ItemsSource: BindableLayout needs both the source and the template.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RvStackLayout), null,
            propertyChanged: (layout, oldValue, newValue) => BindableLayout.SetItemTemplate(layout, (DataTemplate)newValue));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
    }
}
