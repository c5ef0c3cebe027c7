using System;
using SQLite;
using BelvoVio.GraphQL.Client.Models.Matter;

namespace BelvoVio
{
    /// <summary>
    /// Alert payload about a matter. LocalDb.Init creates no table for this type, so it is not a
    /// stored row.
    /// </summary>
    public class MatterNotification
    {
        public int MatterId { get; set; }

        public string MatterTitle { get; set; }

        /// <summary>
        /// The type of notification (Timer/Billable)
        /// </summary>
        /// <value>The type.</value>
        public NotificationType Type { get; set; }

        /// <summary>
        /// If the application was in the background when the alert was fired
        /// </summary>
        /// <value><c>true</c> if from background; otherwise, <c>false</c>.</value>
        public bool FromBackground { get; set; }
    }
}
