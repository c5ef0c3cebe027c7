/*
 * Holds a brief matter summary whose identity is its file number. Equals and GetHashCode compare
 * only FileNumber, so two summaries with different IDs but the same file number count as equal in
 * sets and dictionaries.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using System;
using System.ComponentModel.DataAnnotations;


namespace MelnoMex.BelvoVio.Domain.Client.Matter.Model
{
    public class RvMatterSummaryBrief
    {
        [Key]
        public int ID { get; private set; }
        public string FileNumber { get; private set; }
        public string MatterCateory { set; get; }
        /// <summary>
        /// Reads and writes the same storage as MatterCateory, so setting either name changes both.
        /// </summary>
        public string MatterCategory { get { return MatterCateory; } set { MatterCateory = value; } }
        public string MatterType { get; set; }
        public short? MatterTypeCategory { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Client { get; set; }
        public string OtherSide { get; set; }
        public string Status { get; set; }
        public DateTime? LastUpdate { get; set; }
        public bool? InProgress { get; set; }

        /// <summary>
        /// A null InProgress counts as not complete; only an explicit false makes this true.
        /// </summary>
        public bool IsComplete { get { if (!InProgress.HasValue) return false; return !InProgress.Value; } }

        public RvMatterSummaryBrief()
        {
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((RvMatterSummaryBrief)obj);
        }

        protected bool Equals(RvMatterSummaryBrief other)
        {
            return string.Equals(FileNumber, other.FileNumber);
        }

        public override int GetHashCode()
        {
            // A null FileNumber hashes to 0, matching Equals, which treats two null file numbers
            // as equal.
            return FileNumber?.GetHashCode() ?? 0;
        }
    }
}
