/*
 * Describes one menu entry: its type, label, icon, colour, sort order and notification count. The
 * ActivityInfo constructor builds a time-slip button from an activity's display fields.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using BelvoVio.Common;

namespace MelnoMex.BelvoVio.Client.App
{
    public class MenuButton
    {
        /// <summary>
        /// A public field rather than a property; the parameterless constructor leaves it at the
        /// enum's default value.
        /// </summary>
        public MenuButtonType Type;

        public string Title { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
        public ActivityInfo TimeslipActivityInfo { get; set; }
        public RvPartySummary DefaultParty { get; set; }
        public int Order { get; set; }
        public int Notifications { get; set; }
        /// <summary>
        /// Derived on each read: a count of 3 gives true, while 0 or any negative count gives
        /// false.
        /// </summary>
        public bool HasNotifications { get { return Notifications > 0; } }
        public bool ForInternalUse { get; set; }

        public MenuButton()
        {
            // Required for serialisation
        }

        /// <summary>
        /// activity must not be null. Title, Icon and Color are copied when the button is built, so
        /// later changes to those activity properties do not reach it, while TimeslipActivityInfo
        /// keeps a reference to the activity itself.
        /// </summary>
        public MenuButton(ActivityInfo activity)
        {
            Type = MenuButtonType.Timeslip;
            Title = activity.Title;
            Icon = activity.Icon;
            Color = activity.Color;
            TimeslipActivityInfo = activity;
            Notifications = 0;
        }
    }
}
