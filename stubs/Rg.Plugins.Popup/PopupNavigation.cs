// Stand-in for Rg.Plugins.Popup (not served by any registry).
//
// How a text-screen device shows popups: PopupNavigation.Instance.PopupStack lists the popups
// shown now, the last on top of the app's current page; print that one as the screen. A popup
// gets Appearing when pushed and Disappearing when removed, and its Parent is the app's
// MainPage while it is shown. On Back, call the top popup's SendBackButtonPressed() and, if it
// returns false, PopupNavigation.Instance.PopAsync().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        private class PopupNavigationImpl : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack
            {
                get { lock (_stack) { return _stack.ToArray(); } }
            }

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                lock (_stack)
                {
                    if (_stack.Contains(page))
                    {
                        throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                    }
                    _stack.Add(page);
                }
                page.Parent = Application.Current?.MainPage;
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                PopupPage top;
                lock (_stack)
                {
                    if (_stack.Count == 0)
                    {
                        throw new IndexOutOfRangeException("No Page in PopupStack");
                    }
                    top = _stack[_stack.Count - 1];
                }
                return RemovePageAsync(top, animate);
            }

            public async Task PopAllAsync(bool animate = true)
            {
                foreach (var page in PopupStack.Reverse())
                {
                    await RemovePageAsync(page, animate);
                }
            }

            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                lock (_stack)
                {
                    if (!_stack.Remove(page))
                    {
                        throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                    }
                }
                page.SendDisappearing();
                page.Parent = null;
                return Task.CompletedTask;
            }
        }
    }
}
