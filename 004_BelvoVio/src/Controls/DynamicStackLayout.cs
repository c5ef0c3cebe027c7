using System.Collections;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// A StackLayout that builds one ItemTemplate view per item of ItemsSource and rebuilds them
    /// when the source (or an observable source's contents) changes, through BindableLayout.
    /// </summary>
    public class DynamicStackLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DynamicStackLayout), null,
            propertyChanged: (layout, oldValue, newValue) => BindableLayout.SetItemsSource(layout, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(DynamicStackLayout), null,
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
