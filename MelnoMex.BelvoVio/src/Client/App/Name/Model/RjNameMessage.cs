/*
 * A single message attached to a party, holding its subject, text, author and two timestamps.
 */
using System;

namespace MelnoMex.BelvoVio.Client.App.Name.Model
{
    public class RjNameMessage
    {
        public int ID { get; set; }
        /// <summary>
        /// Nullable, unlike TextDate, so a message that was never updated can hold no value here.
        /// </summary>
        public DateTime? LastUpdate { get; set; }
        public DateTime TextDate { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string EnteredBy { get; set; }
    }
}
