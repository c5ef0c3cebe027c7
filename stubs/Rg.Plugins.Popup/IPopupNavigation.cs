// Stand-in for Rg.Plugins.Popup (not served by any registry).
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        /// <summary>The popups shown now, oldest first; the last is on top.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}
