using SQLite;

using System;

using Newtonsoft.Json;

namespace BelvoVio
{
    /// <summary>
    /// One app event row. Id is excluded from JSON, so the local key stays out of serialised
    /// output.
    /// </summary>
    public class ClientEvent
    {
        [PrimaryKey, AutoIncrement]
        [JsonIgnore]
        public int Id { get; set; }

        /// <summary>
        /// Stores the json as a string so we can decode it later when needed
        /// </summary>
        /// <value>The event data json.</value>
        public string EventDataJson { get; set; }

        /// <summary>
        /// When this action occured
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// The event type is held as plain text beside its JSON payload.
        /// </summary>
        public string EventTypeString { get; set; }

        public ClientEvent()
        {
            CreatedDate = DateTime.Now;
        }
    }
}
