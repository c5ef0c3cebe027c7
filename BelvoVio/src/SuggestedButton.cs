/*
 * SQLite row recording a file number, an activity name and an optional duration. CreatedDate is
 * set to local time on construction, and Id comes from auto-increment.
 */
namespace BelvoVio
{
    using System;

    using SQLite;

    using Newtonsoft.Json;

    public class SuggestedButton
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string FileNumber { get; set; }

        public string ActivityName { get; set; }

        public TimeSpan? Duration { get; set; }

        public DateTime CreatedDate { get; set; }

        public SuggestedButton()
        {
            CreatedDate = DateTime.Now;
        }
    }
}
