/*
 * Describes menu entries: name, icon, hint, placement, type and toggle state, plus an event raised
 * on launch. MenuSwitch adds only a constructor, and MenuItemSeperator presets its type to
 * Seperator.
 */
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;

namespace BelvoVio.Features.Menu
{
    public class MenuInfo : IMenuInfo
    {
        public string Name { get; set; }
        public ImageSource Icon { get; set; }
        public IEvent LaunchEvent { get; set; }
        public string Hint { get; set; }
        public LaunchLocation Location { get; set; }
        public MenuInfoType InfoType { get; set; }
        public bool IsToggled { get; set; }
    }

    public class MenuSwitch : MenuInfo
    {
        public MenuSwitch(){}
    }

    public class MenuItemSeperator : MenuInfo
    {
        public MenuItemSeperator()
        {
            InfoType = MenuInfoType.Seperator;
        }
    }
}
