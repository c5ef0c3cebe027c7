// Stand-in for OxyPlot.Xamarin.Forms (not served by any registry): only the members the app
// uses. A platform renderer draws Model (series, axes, title) from OxyPlot.Core.
using Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : View
    {
        public static readonly BindableProperty ModelProperty =
            BindableProperty.Create(nameof(Model), typeof(PlotModel), typeof(PlotView), null);

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
    }
}
