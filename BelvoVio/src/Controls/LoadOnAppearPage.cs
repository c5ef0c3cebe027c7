using BelvoVio.Features.Navigation.Pages;

namespace BelvoVio.Controls
{
    /// <summary>
    /// A page (usually a tab) that starts its page model only when it appears, or just before
    /// (AboutToAppear), and hides it again when it disappears.
    /// </summary>
    public class LoadOnAppearPage : RvContentPage
    {
        private bool _isShowing;

        /// <summary>
        /// Starts the page model now, ahead of OnAppearing; the later OnAppearing then does nothing.
        /// </summary>
        public void AboutToAppear()
        {
            if (_isShowing) return;
            _isShowing = true;

            var model = BindingContext as RxnViewModel;
            model?.WillAppear();
            model?.Appear();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AboutToAppear();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (!_isShowing) return;
            _isShowing = false;

            (BindingContext as RxnViewModel)?.Hide();
        }
    }
}
