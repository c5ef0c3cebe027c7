/*
 * Maps one activity row for a matter from a data record into a DataContract shape. Each column
 * becomes a string, a count or a formatted timestamp. The record constructor reads every column
 * through GetFromRecord, which yields the type's default for a missing value, so empty counts
 * become 0 and empty dates become null.
 */
using MelnoMex.Interfaces.Client.Data;
using System;
using MelnoMex.BelvoVio.Client.App;
using System.Runtime.Serialization;

namespace MelnoMex.BelvoVio.Domain.Client.Matter.Model
{
    /// <summary>
    /// Order values fix the sequence in which a DataContract serializer writes these members.
    /// </summary>
    [DataContract]
    public class RvMatterActivity 
    {
        [DataMember(Order = 1)]
        public string Client { get; set; }
        [DataMember(Order = 2)]
        public string Matter { get; set; }
        [DataMember(Order = 3)]
        public string MatterTitle { get; set; }
        [DataMember(Order = 4)]
        public string Status { get; set; }
        [DataMember(Order = 5)]
        public string DateUpdated { get; set; }
        [DataMember(Order = 6)]
        public int MessagesSent { get; set; }
        [DataMember(Order = 7)]
        public int MessagesReceived { get; set; }
        [DataMember(Order = 8)]
        public string LastMessage { get; set; }
        [DataMember(Order = 9)]
        public int Documents { get; set; }
        [DataMember(Order = 10)]
        public int ExternalUserAccesses { get; set; }
        [DataMember(Order = 11)]
        public int InternalUserAccesses { get; set; }

        public RvMatterActivity()
        {
        }

        public RvMatterActivity(IDataRecordWithContext dr)
        {
            var r = dr.Data;

            Client = GetFromRecord<string>(r, "Client");
            Matter = GetFromRecord<string>(r, "Matter");
            MatterTitle = GetFromRecord<string>(r, "MatterTitle");
            Status = GetFromRecord<string>(r, "Status");
            var du = GetFromRecord<DateTime>(r, "DateUpdated");
            // A default DateTime, which GetFromRecord returns for a null or empty column, maps to
            // null rather than to the year-one date. Any other value becomes sortable text in
            // yyyy-MM-dd HH:mm:ss form.
            DateUpdated = du != default(DateTime) ? du.ToString("yyyy-MM-dd HH:mm:ss") : null;
            MessagesSent = GetFromRecord<int>(r, "MessagesSent");
            MessagesReceived = GetFromRecord<int>(r, "MessagesReceived");
            var lm = GetFromRecord<DateTime>(r, "LastMessage");
            LastMessage = lm != default(DateTime) ? lm.ToString("yyyy-MM-dd HH:mm:ss") : null;
            Documents = GetFromRecord<int>(r, "Documents");
            ExternalUserAccesses = GetFromRecord<int>(r, "ExternalUserAccesses");
            InternalUserAccesses = GetFromRecord<int>(r, "InternalUserAccesses");
        }

        /// <summary>
        /// Converts from the column's string form, so a value of "12" becomes 12 for int. Dates are
        /// parsed by Convert.ChangeType under the current culture, and text that will not convert
        /// throws instead of returning a default.
        /// </summary>
        public T GetFromRecord<T>(IRecord record, string colName)
        {
            if (record[colName] == null || string.IsNullOrEmpty(record[colName].ToString())) return default(T);
            
            return (T)Convert.ChangeType(record[colName].ToString(), typeof(T));
        }
    }
}
