using System;
using System.Linq;
using System.Reactive.Concurrency;
using BelvoVio.Features.Navigation.Pages;
using MelnoMex.BelvoVio.Domain;
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;

namespace BelvoVio.Features.Navigation
{
    /// <summary>
    /// Carries out published navigation requests on the app's main page, on the UI scheduler:
    /// Push and Pop on its navigation stack (or the modal one), PopTo pops until the page showing
    /// the named page model is on top, and Swap makes the page the new main page (inside a
    /// navigation page, its bar hidden when not wanted).
    /// </summary>
    public class NavigationActionProcessor : IEventProcessor<NavigationAction>
    {
        private readonly IResolvePages _pages;

        public NavigationActionProcessor(IResolvePages pages)
        {
            _pages = pages;
        }

        public IObservable<IEvent> Process(NavigationAction @event)
        {
            RxRvApp.UIScheduler.Schedule(TimeSpan.Zero, () => Navigate(@event));
            return null;
        }

        private async void Navigate(NavigationAction action)
        {
            var app = Application.Current;
            var navigation = app.MainPage.Navigation;
            switch (action.Type)
            {
                case NavigationActionType.Push:
                    var page = PageFor(action);
                    if (action.Modal) await navigation.PushModalAsync(page);
                    else await navigation.PushAsync(page);
                    break;
                case NavigationActionType.Pop:
                    if (action.Modal) await navigation.PopModalAsync();
                    else await navigation.PopAsync();
                    break;
                case NavigationActionType.PopTo:
                    while (navigation.NavigationStack.Count > 1 && !action.PageModel.IsInstanceOfType(navigation.NavigationStack.Last().BindingContext))
                    {
                        await navigation.PopAsync(false);
                    }
                    break;
                case NavigationActionType.Swap:
                    var next = PageFor(action);
                    // Always inside a navigation page, so the swapped-in page can still push pages;
                    // without the nav bar wanted, its bar is hidden unless the page itself asks for one.
                    if (!action.ShowNavBar && !next.IsSet(NavigationPage.HasNavigationBarProperty)) NavigationPage.SetHasNavigationBar(next, false);
                    app.MainPage = new NavigationPage(next);
                    break;
            }
        }

        private Page PageFor(NavigationAction action)
        {
            return action.Page == null
                ? _pages.ResolvePageWithModel(action.PageModel, action.Cfg)
                : _pages.ResolvePageWithModel(action.Page, _pages.ResolvePageModel(action.PageModel, action.Cfg), null, true, false);
        }
    }
}
