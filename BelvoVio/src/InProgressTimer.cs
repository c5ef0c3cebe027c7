/*
 * SQLite-stored timer that splits elapsed time into CurrentDuration, the banked total, and, while
 * IsRunning, the live span since LastOpened. GetDuration adds the two. Start and Stop move time
 * between them, and AddDuration and SetDuration restart the live span.
 */
using System;

using BelvoVio.GraphQL.Client.Query.Result;

using MelnoMex.Common.Client.Extensions.System;

using SQLite;

namespace BelvoVio
{
    public class InProgressTimer
    {
        #region Serialized Properties

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string TimeslipString { get; set; }
        public bool IsRunning { get; set; }

        public DateTime LastOpened { get; set; }

        public TimeSpan CurrentDuration { get; set; }
        #endregion

        #region Constructors

        public InProgressTimer()
        {
            LastOpened = DateTime.Now;

            CurrentDuration = TimeSpan.Zero;

            // A new timer starts with an empty TimeslipSummary serialized to JSON.
            TimeslipString = new TimeslipSummary().ToJson();
        }
        #endregion

        #region Methods

        public void AddDuration(TimeSpan time)
        {
            CurrentDuration += time;
            // Resetting LastOpened drops the live span: when running with 10 min banked and 5 min
            // live, AddDuration(2 min) leaves GetDuration at 12 min.
            LastOpened = DateTime.Now;
        }

        public void SetDuration(TimeSpan time)
        {
            CurrentDuration = time;
            LastOpened = DateTime.Now;
        }

        public void Stop()
        {
            if (IsRunning)
            {
                CurrentDuration += DateTime.Now - LastOpened;

                LastOpened = DateTime.Now;
            }

            IsRunning = false;
        }

        public void Start()
        {
            // Only a stopped timer resets LastOpened, so a second Start keeps the live span.
            if (!IsRunning)
            {
                LastOpened = DateTime.Now;
            }

            IsRunning = true;
        }

        public TimeSpan GetDuration()
        {
            if (IsRunning)
            {
                return CurrentDuration + (DateTime.Now - LastOpened);
            }
            else
            {
                return CurrentDuration;
            }
        }
        #endregion
    }
}
