using System;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation.Pages
{
    public static class PageModelExtensions
    {
        /// <summary>
        /// Makes the page a tab showing the model: its title and icon, bound to the model, and
        /// running onAppearing each time the tab is shown.
        /// </summary>
        public static TPage AsPageWith<TPage>(this IRxnPageModel model, TPage page, string title, string icon, Action onAppearing = null)
            where TPage : Page
        {
            page.Title = title;
            if (icon != null) page.IconImageSource = icon;
            page.BindingContext = model;
            if (onAppearing != null) page.Appearing += (sender, args) => onAppearing();

            return page;
        }
    }
}
