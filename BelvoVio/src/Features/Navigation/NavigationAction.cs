using System;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Navigation
{
    /// <summary>
    /// A request to move between pages, made by INavigationService and published: which way,
    /// to which page model (and page, when named) with which cfg.
    /// </summary>
    public class NavigationAction : IAction
    {
        public NavigationActionType Type { get; set; }
        public Type PageModel { get; set; }
        public Type Page { get; set; }
        public object Cfg { get; set; }
        public bool Modal { get; set; }
        public bool ShowNavBar { get; set; }
    }
}
