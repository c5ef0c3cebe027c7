using System;

using Newtonsoft.Json;

using SQLite;

namespace BelvoVio
{
    /// <summary>
    /// One recorded user action stored as a row. The matter and activity are kept as JSON text
    /// rather than as columns.
    /// </summary>
    public class UserActionInfo
    {
        #region Properties

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// The JSON for a Matter Summary
        /// </summary>
        public string MatterJson { get; set; }

        /// <summary>
        /// The Json For an Activity 
        /// </summary>
        public string ActivityJson { get; set; }

        /// <summary>
        /// Stamped with local time, not UTC, when the object is constructed.
        /// </summary>
        public DateTime CreatedDate { get; private set; }

        public ActionType Action { get; set; }

        public TimeSpan Duration { get; set; }
        #endregion

        #region Constructors

        public UserActionInfo()
        {
            CreatedDate = DateTime.Now;
        }
        #endregion
    }
}
