using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// Tells listeners that the user moved to a page (a tab swap, for example); ToPage names the
    /// page model shown.
    /// </summary>
    public class NavigationEvent : IEvent
    {
        public string ToPage { get; set; }
    }
}
