/*
 * Models one time entry against a matter and an activity, with its timing, units, charge level and
 * sync state. Callers build it or Update it, then fill in the descriptive fields through
 * AssociateMatter and AssociateActivity. CalcuateUnits and CalculateTimeForUnits convert between a
 * start/end range and billing units. Once Submit is called or IsSynced is set, IsSubmitted turns
 * true and both CanSubmit and CanEdit turn false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    public class RvTimeslip
    {
        /// <summary>
        /// JsonProperty lets Json.NET write these private setters when reading timeslip JSON.
        /// </summary>
        [JsonProperty]
        [Key]
        public int? ID { get; private set; }

        [JsonProperty]
        public int? MatterID { get; private set; }

        [JsonProperty]
        public string FileNumber { get; private set; }

        [JsonProperty]
        public string MatterCategory { get; private set; }

        [JsonProperty]
        public string MatterType { get; private set; }

        [JsonProperty]
        public string Title { get; private set; }

        [JsonProperty]
        public int? ActivityID { get; private set; }

        [JsonProperty]
        public string ActivityDescription { get; private set; }

        [JsonProperty]
        public int? ChargeLevelID { get; private set; }

        [JsonProperty]
        public string ChargeLevelDescription { get; private set; }

        [JsonProperty]
        public string Client { get; private set; }

        [JsonProperty]
        public DateTime ItemDate { get; private set; }



        [JsonProperty]
        public TimeSpan? StartTime { get; private set; }

        [JsonProperty]
        public TimeSpan? EndTime { get; private set; }

        [JsonProperty]
        public TimeSpan TimeWorked { get; private set; }

        [JsonProperty]
        public decimal? Amount { get; private set; }

        [JsonProperty]
        public int? Units { get; private set; }





        [JsonProperty]
        public string Note { get; private set; }

        [JsonProperty]
        public bool IsSynced { get; private set; }

        bool _isSubmitted;

        public bool IsSubmitted
        {
            // A synced timeslip always reads as submitted, even if Submit was never called on this
            // instance.
            get { return IsSynced || _isSubmitted; }
            private set { _isSubmitted = value; }
        }

        bool _isIncomplete;
        public bool IsIncomplete
        {
            // An entry that lacks either a matter or an activity is always incomplete; only when
            // both are set does the stored flag decide.
            get => MatterID.HasValue && ActivityID.HasValue ? _isIncomplete : true;
            private set { _isIncomplete = value; }
        }



        public int? SyncErrorID { get; private set; }
        public string SyncErrorDescription { get; private set; }


        public bool CanSubmit
        {
            get
            {
                return !IsSubmitted;
            }
        }


        public RvTimeslip()
        {
        }

        public RvTimeslip(int ID)
        {
            this.ID = ID;
        }

        /// <summary>
        /// ItemDate keeps the offset's clock reading with the offset dropped. The error argument
        /// becomes the sync error description, which makes HasSyncError true when it is non-empty.
        /// </summary>
        public RvTimeslip(DateTimeOffset itemDate, TimeSpan timeWorked, int? actvityId, int? matterId = null, bool? canSync = false, 
            TimeSpan? startTime = null, TimeSpan? endTime = null, int? chargeLevelId = null, string note = null,
            int? units = null, string error = null)
        {
            ItemDate = itemDate.DateTime;
            TimeWorked = timeWorked;
            StartTime = startTime;
            EndTime = endTime;
            ActivityID = actvityId;
            StartTime = startTime;
            EndTime = endTime;
            MatterID = matterId;
            ChargeLevelID = chargeLevelId;
            Note = note;
            Units = units;
            SyncErrorDescription = error;
        }

        /// <summary>
        /// Replaces the same editable values as the constructor but leaves the ID, the matter and
        /// activity descriptions, the submission state and the sync error untouched.
        /// </summary>
        public void Update(DateTimeOffset itemDate, TimeSpan timeWorked, int? actvityId, int? matterId = null, bool? canSync = false,
            TimeSpan? startTime = null, TimeSpan? endTime = null, int? chargeLevelId = null, string note = null, int? units = null)
        {
            ItemDate = itemDate.DateTime;
            TimeWorked = timeWorked;
            StartTime = startTime;
            EndTime = endTime;
            ActivityID = actvityId;
            StartTime = startTime;
            EndTime = endTime;
            MatterID = matterId;
            ChargeLevelID = chargeLevelId;
            Note = note;
            Units = units;
        }

        public void AddDuration(TimeSpan timeWorked)
        {
            TimeWorked += timeWorked;
        }

        /// <summary>
        /// Rounds the start-to-end span up to whole units: 09:00 to 09:20 with 6-minute units gives
        /// 3.33, stored as 4. Without both times the entry falls back to one unit.
        /// </summary>
        public void CalcuateUnits(int minutesInUnit)
        {
            if ((StartTime != null) && (EndTime != null))
            {
                Units = (int)(Math.Ceiling((EndTime.Value - StartTime.Value).TotalMinutes/ minutesInUnit));
            }
            else
                Units = 1;
        }

        /// <summary>
        /// Fills only missing times. A missing start becomes the current local time of day, and a
        /// missing end becomes the start plus Units times minutesInUnit, with Units defaulting to
        /// 1. For example, 09:00 with 3 units of 6 minutes ends at 09:18, while an existing end is
        /// kept even if it disagrees with Units.
        /// </summary>
        public void CalculateTimeForUnits(int minutesInUnit)
        {
            if (StartTime == null)
                StartTime = DateTime.Now.TimeOfDay;

            if (EndTime == null)
            {
                if (!Units.HasValue)
                    Units = 1;

                EndTime = StartTime.Value.Add(TimeSpan.FromMinutes(Units.Value * minutesInUnit));
            }
        }

        public RvTimeslip AssociateMatter(RvMatterSummary summary)
        {

            MatterID = summary.ID;
            MatterType = summary.MatterType;
            FileNumber = summary.FileNumber;
            Client = summary.Client;
            MatterCategory = summary.MatterCategory;
            Title = summary.Title;
            return this;

        }


        public RvTimeslip AssociateActivity(RvTimeslipActivity activity)
        {
            ActivityID = activity.ID == null ? (int?) null : activity.ID;
            ActivityDescription = activity.TimeslipActivity;
            return this;
        }

        /// <summary>
        /// Makes another timeslip hold exactly this one's values, its ID and submitted state
        /// included.
        /// </summary>
        public void CopyTo(RvTimeslip other)
        {
            // Reads every instance field declared on RvTimeslip through reflection, including the
            // storage behind its auto-properties and the private flags. Values of reference types
            // are shared, not cloned.
            foreach (var field in typeof(RvTimeslip).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                field.SetValue(other, field.GetValue(this));
        }

        public void AssignId(int id)
        {
            ID = id;
        }


        public void Submit()
        {
            IsSubmitted = true;
        }

        /// <summary>
        /// True when the description is non-empty, whatever SyncErrorID holds.
        /// </summary>
        public bool HasSyncError
        {
            get
            {
                return !string.IsNullOrEmpty(SyncErrorDescription);
            }
        }

        public bool CanEdit()
        {
            return !IsSubmitted;
        }


        protected bool Equals(RvTimeslip other)
        {
            // Two entries whose IDs are both null count as equal, so unsaved timeslips collide in
            // sets and dictionaries until AssignId gives them distinct IDs.
            return ID == other.ID;
        }

        public override int GetHashCode()
        {
            return (ID != null ? ID.GetHashCode() : 0);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((RvTimeslip)obj);
        }
    }


}
