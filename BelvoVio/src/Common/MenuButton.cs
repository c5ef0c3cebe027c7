/*
 * Menu button model serialised with Newtonsoft.Json; the notification count and its derived flag
 * carry JsonIgnore, so they are never written or read back.
 */
using Newtonsoft.Json;
using BelvoVio.Features.Apps;
using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.Common
{

    public class MenuButton
    {
        public MenuButtonType Type;

        public string Title { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }

        public ActivityInfo ActivityInfo { get; set; }

        public PartySummary DefaultParty { get; set; }

        public ExternalAppType App { get; set; }
        public int Order { get; set; }

        [JsonIgnore]
        public int Notifications { get; set; }

        [JsonIgnore]
        public bool HasNotifications => Notifications > 0;

        public bool ForInternalUse { get; set; }

        /// <summary>
        /// Parameterless constructor, which a deserialiser can use before filling in the
        /// properties.
        /// </summary>
        public MenuButton()
        {

        }

        /// <summary>
        /// Copies title, icon and colour from the activity and keeps a reference to the same
        /// ActivityInfo, so later changes to it show through. An activity of type DateRange gives
        /// MenuButtonType.DateRange; every other ActivityType, such as Phone or Timer, gives
        /// Timeslip. A null activity throws on the first line.
        /// </summary>
        public MenuButton(ActivityInfo activity)
        {
            Type = activity.Type == ActivityType.DateRange ? MenuButtonType.DateRange : MenuButtonType.Timeslip;
            Title = activity.Title;
            Icon = activity.Icon;
            Color = activity.Color;
            ActivityInfo = activity;
            Notifications = 0;
        }

    }

}
