using Xamarin.Forms;

namespace BelvoVio.Features.Composition
{
    /// <summary>
    /// Each method builds the Page for one app state: launch, no session, or signed in.
    /// </summary>
    public interface IAppPages
    {
        /// <summary>
        /// The page to show when app launches
        /// </summary>
        Page SplashPage();

        /// <summary>
        /// The page to show when main page is loaded and no current session
        /// </summary>
        Page LoginPage();

        /// <summary>
        /// Main page to navigate to when logged in
        /// </summary>
        Page MainPage();

        bool MainPageHasNav { get; }
    }
}
