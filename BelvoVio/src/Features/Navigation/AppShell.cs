using System;
using System.Reactive.Concurrency;
using BelvoVio.Features.Authentication;
using BelvoVio.Features.Composition;
using MelnoMex.BelvoVio.Domain;
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation
{
    /// <summary>
    /// Puts the edition's pages on screen as the session changes: the main page once the user has
    /// logged in, the login page when the user logs out (which is also how a launch without a
    /// saved session ends). The switch is queued on the UI scheduler, so it follows the splash
    /// page the app shows as it starts.
    /// </summary>
    public class AppShell : IEventProcessor<UserHasLoggedIn>, IEventProcessor<UserLoggingOut>
    {
        private readonly IAppPages _pages;

        public AppShell(IAppPages pages)
        {
            _pages = pages;
        }

        public IObservable<IEvent> Process(UserHasLoggedIn @event)
        {
            Show(() =>
            {
                // Always inside a navigation page, so the main page can push pages (as Swap does);
                // without MainPageHasNav its bar is hidden unless the page itself asks for one.
                var main = _pages.MainPage();
                if (!_pages.MainPageHasNav && !main.IsSet(NavigationPage.HasNavigationBarProperty)) NavigationPage.SetHasNavigationBar(main, false);
                return new NavigationPage(main);
            });
            return null;
        }

        public IObservable<IEvent> Process(UserLoggingOut @event)
        {
            Show(_pages.LoginPage);
            return null;
        }

        private static void Show(Func<Page> page)
        {
            RxRvApp.UIScheduler.Schedule(TimeSpan.Zero, () => Application.Current.MainPage = page());
        }
    }
}
