/*
 * Describes one menu or settings entry: its name, hint, icon, where it appears, whether it is
 * toggled, and the event raised to launch it.
 */
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;

namespace BelvoVio.Features.Menu
{
    public interface IMenuInfo
    {
        string Name { get; }
        IEvent LaunchEvent { get; }
        string Hint { get; }
        LaunchLocation Location { get; }
        ImageSource Icon { get; }
        MenuInfoType InfoType { get; }
        bool IsToggled { get; }
    }

    /// <summary>
    /// How an entry is shown: as a launcher, a switch, or a separator.
    /// </summary>
    public enum MenuInfoType
    {
        Launcher,
        Switch,
        Seperator
    }

    /// <summary>
    /// Where an entry appears: on the main page or the menu bar.
    /// </summary>
    public enum LaunchLocation
    {
        Main,
        MenuBar
    }
}
