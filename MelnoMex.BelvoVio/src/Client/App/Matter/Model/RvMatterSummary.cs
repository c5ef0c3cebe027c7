/*
 * Holds a flat, fully settable summary row for one matter, keyed by ID for data annotations.
 * Identity for equality and hashing rests on FileNumber alone. MatterCategory is a second name
 * over the same stored value as MatterCateory. IsComplete is derived from InProgress and is not
 * stored.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvMatterSummary
    {
        /// <summary>
        /// Marks ID as the entity key. The convenience constructor sets it to -1 when no ID is
        /// supplied.
        /// </summary>
        [Key]
        public int ID { get; set; }
        
        public string FileNumber { get; set; }

        public string MatterCateory { get; set; }
        /// <summary>
        /// Reads and writes MatterCateory, so both names always hold the same value.
        /// </summary>
        public string MatterCategory
        {
            get { return MatterCateory; }
            set { MatterCateory = value; }
        }
        public string MatterType { get; set; }
        public short? MatterTypeCategory { get; set; }

        public string Stage { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Client { get; set; }

        public string OtherSide { get; set; }

        public string ClientReference { get; set; }

        public string Status { get; set; }

        public int? SyncSystemID { get; set; }

        public string LatestComment { get; set; }

        public string Last3Comments { get; set; }

        public DateTime? CompletionOrSettlmentDate { get; set; }

        public DateTime? InstructionDate { get; set; }

        public string NextAction { get; set; }
             
        public DateTime? NextActionDate { get; set; }

        public string NextDueDescription { get; set; }

        public decimal? Billed { get; set; }

        public decimal? Unbilled { get; set; }

        public decimal? Debtors { get; set; }

        public decimal? EstimatedCosts { get; set; }

        public bool? FIRBStatus { get; set; }

        public DateTime? LastUpdate { get; set; }

        public DateTime? LastAccess { get; set; }

        public DateTime? NextRenewalDate { get; set; }

        public bool? IsFavourite { get; set; }

        public bool? InProgress { get; set; }

        /// <summary>
        /// Completion is inferred only from an explicit InProgress of false. For example,
        /// InProgress false gives true, while true or null gives false.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                if (!InProgress.HasValue)
                    return false;
                return !InProgress.Value;
            }
        }
        public string State { get; set; }

        public string Family { get; set; }

        public string Property { get; set; }

        public string PropertyLabel { get; set; }

        public string Owner { get; set; }

        public string Country { get; set; }

        public RvMatterSummary() { }

        /// <summary>
        /// Chains with ID -1 and then adds the title, which the other constructor leaves null.
        /// </summary>
        public RvMatterSummary(string fileNumber, string matterType, string matterCategory, string client, string title)
            : this(-1,fileNumber, matterType, matterCategory, client)
        {
            Title = title;
        }

        public RvMatterSummary(int matterID, string fileNumber, string matterType, string matterCategory, string client)
        {
            ID = matterID;
            MatterType = matterType;
            FileNumber = fileNumber;
            Client = client;
            MatterCategory = matterCategory;
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance even when file numbers match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RvMatterSummary)obj);
        }

        /// <summary>
        /// Compares only FileNumber, so two summaries with different IDs but the same file number
        /// are equal, and two with null file numbers are also equal.
        /// </summary>
        protected bool Equals(RvMatterSummary other)
        {
            return string.Equals(FileNumber, other.FileNumber);
        }

        /// <summary>
        /// Consistent with Equals: a null FileNumber hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (FileNumber != null ? FileNumber.GetHashCode() : 0);
        }
    }
}
