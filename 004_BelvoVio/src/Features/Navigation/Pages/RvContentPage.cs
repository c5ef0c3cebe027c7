using System.Windows.Input;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// The app's page. BackCommand, when set and able to run, replaces the platform's back (the
    /// hardware button and the toolbar's Up).
    /// </summary>
    public class RvContentPage : ContentPage
    {
        public static readonly BindableProperty BackCommandProperty =
            BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(RvContentPage));

        public ICommand BackCommand
        {
            get { return (ICommand)GetValue(BackCommandProperty); }
            set { SetValue(BackCommandProperty, value); }
        }
    }
}
