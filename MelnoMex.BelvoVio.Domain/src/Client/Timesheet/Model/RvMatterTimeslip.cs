/*
 * Per-matter timesheet totals: units and minutes split into chargeable and non-chargeable parts,
 * with derived totals and durations computed on read. Values are set only through the constructor;
 * the parameterless constructor leaves every value null, and the full constructor does not set
 * MatterType, MatterCategory or FeeValue.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Timesheet.Model
{
    using System;

    public class RvMatterTimeslip
    {
        /// <summary>
        /// Marks ID as the data-annotations key.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public int? ID { get; private set; }

        public int? MatterID { get; private set; }
        public string FileNumber { get; private set; }
        public string Title { get; private set; }
        public string Client { get; private set; }
        public string MatterType { get; private set; }
        public string MatterCategory { get; private set; }
        public int? ChargeableUnits { get; private set; }
        public int? NonChargeableUnits { get; private set; }
        /// <summary>
        /// Null unless both parts are known: 4 and 2 give 6, while 4 and null give null.
        /// </summary>
        public int? TotalUnits
        {
            get
            {
                int? cU = ChargeableUnits;
                int? nCU = NonChargeableUnits;
                return (cU.HasValue && nCU.HasValue) ? cU.GetValueOrDefault() + nCU.GetValueOrDefault() : (int?)null;
            }
        }

        public int? ChargeableTimeMins { get; private set; }
        public int? NonChargeableTimeMins { get; private set; }

        /// <summary>
        /// A null minute count counts as zero, so 90 minutes gives 1h30 and null gives zero rather
        /// than null.
        /// </summary>
        public TimeSpan? ChargeableDuration
        {
            get
            {
                return TimeSpan.FromMinutes(ChargeableTimeMins.GetValueOrDefault(0));
            }
        }
        public TimeSpan? NonChargeableDuration 
        {
            get
            {
                return TimeSpan.FromMinutes(NonChargeableTimeMins.GetValueOrDefault(0));
            }
        }
        /// <summary>
        /// Both durations already turn null minutes into zero, so 90 chargeable and null
        /// non-chargeable minutes give a total of 1h30.
        /// </summary>
        public TimeSpan? TotalDuration
        {
            get
            {
                var nonChargeable = NonChargeableDuration;
                var chargeable = ChargeableDuration;
                return (nonChargeable.HasValue && chargeable.HasValue) ? nonChargeable.GetValueOrDefault() + chargeable.GetValueOrDefault() : (TimeSpan?)null;
            }
        }

        public decimal? FeeValue { get; private set; }

        public RvMatterTimeslip()
        {}

        /// <summary>
        /// Minute counts are required ints here, while unit counts may be null.
        /// </summary>
        public RvMatterTimeslip(
            int? id, 
            int? matterId, 
            string fileNumber, 
            string title, 
            string client, 
            int? chargeableUnits,
            int? nonChargeableUnits,
            int chargeableTimeMins,
            int nonChargeableTimeMins)
        {
            ID = id;
            MatterID = matterId;
            FileNumber = fileNumber;
            Title = title;
            Client = client;
            ChargeableUnits = chargeableUnits;
            NonChargeableUnits = nonChargeableUnits;
            ChargeableTimeMins = chargeableTimeMins;
            NonChargeableTimeMins = nonChargeableTimeMins;
        }
    }
}
