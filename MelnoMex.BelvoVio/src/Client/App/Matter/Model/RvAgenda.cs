/*
 * Agenda entry for one matter date. It is built with a file number, a category, a description, a
 * type and an optional date, and UpdateAgenda later sets the critical and completed flags, the
 * sort order and the date together.
 */
using System;
using MelnoMex.BelvoVio.Interfaces.Data.Model;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model {
    public class RvAgenda : IRvdAgenda, IRvMatterDate {
        public RvAgenda(string fileNumber, string dateCategory, string description, string type, DateTime? date = null) {
            FileNumber = fileNumber;
            DateCategory = dateCategory;
            Description = description;
            Type = type;
            MatterDate = date;
        }

        public string FileNumber { get; private set; }
        public string DateCategory { get; private set; }
        public string Description { get; private set; }
        public string Type { get; private set; }
        /// <summary>
        /// The constructor does not set SystemCritical, Completed, SortOrder or LastUpdate. The
        /// first three change only through UpdateAgenda, and LastUpdate is never assigned in this
        /// class.
        /// </summary>
        public bool SystemCritical { get; private set; }
        public DateTime? MatterDate { get; private set; }
        public bool Completed { get; private set; }
        public float? SortOrder { get; private set; }
        public DateTime? LastUpdate { get; private set; }

        /// <summary>
        /// Overwrites MatterDate; a null date (an imported entry with neither date) leaves none
        /// set.
        /// </summary>
        public void UpdateAgenda(bool systemCritical, bool completed, DateTime? date, float? sortOrder) {
            SystemCritical = systemCritical;
            Completed = completed;
            SortOrder = sortOrder;
            MatterDate = date;
        }

        /// <summary>
        /// Empty body, so receiving this event changes nothing on the entry.
        /// </summary>
        public void Apply(MatterAgendaUpdatedEvent state) {
        }

        /// <summary>
        /// Joins DateCategory, Description and Type, with the ⚙ character (argument 1) used twice
        /// as the separator. For example, category "A", description "B" and type "C" give "A⚙B⚙C".
        /// A null part becomes an empty string.
        /// </summary>
        public string GetId() {
            return string.Format("{0}{1}{2}{1}{3}", DateCategory, "⚙", Description, Type);
        }
    }
}
