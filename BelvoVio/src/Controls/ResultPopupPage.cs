/*
 * Builds a white centred panel holding one centred label whose text binds to ResultText on the
 * page's binding context.
 */
using BelvoVio.Features.Navigation.Pages;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    /// <summary>
    /// Popup that shows the result text of its ResultPopupPageModel.
    /// </summary>
    public class ResultPopupPage : RvPopupPage
    {
        public ResultPopupPage()
        {
            var result = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The path is just a name, so it resolves only when the binding context has a
            // ResultText property, as ResultPopupPageModel does.
            result.SetBinding(Label.TextProperty, nameof(ResultPopupPageModel.ResultText));

            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Padding = 20,
                Children = { result }
            };
        }
    }
}
