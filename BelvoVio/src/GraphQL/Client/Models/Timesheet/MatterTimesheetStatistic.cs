/*
 * Per-matter timesheet figures: identity fields, unit and minute counts and a fee value, all
 * nullable, plus totals and durations derived on the client and marked IgnoreInGraphQL. Units and
 * minutes treat gaps differently: a missing unit count makes TotalUnits null, while a missing
 * minute count is read as zero.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Timesheet
{
    public class MatterTimesheetStatistic : GraphObject
    {
        public int? MatterID { get; set; }
        public string FileNumber { get; set; }
        public string Title { get; set; }
        public string Client { get; set; }
        public string MatterType { get; set; }
        public string MatterCategory { get; set; }

        public int? ChargeableUnits { get; set; }
        public int? NonChargeableUnits { get; set; }

        public int? ChargeableTimeMins { get; set; }
        public int? NonChargeableTimeMins { get; set; }

        public decimal? FeeValue { get; set; }

        [IgnoreInGraphQL]
        public int? TotalUnits {
            get
            {
                // Both counts must be present: 6 and 4 give 10, but 6 and null give null.
                var charge = ChargeableUnits;
                var nonCharge = NonChargeableUnits;
                if (charge != null && nonCharge != null)
                    return charge + nonCharge;

                return null;
            }
        }

        [IgnoreInGraphQL]
        public TimeSpan? ChargeableDuration => TimeSpan.FromMinutes(ChargeableTimeMins ?? 0);

        [IgnoreInGraphQL]
        public TimeSpan? NonChargeableDuration => TimeSpan.FromMinutes(NonChargeableTimeMins ?? 0);

        [IgnoreInGraphQL]
        public TimeSpan? TotalDuration
        {
            get
            {
                // Each duration maps null minutes to zero, so both hold a value and their sum is
                // returned; e.g. null chargeable and 45 non-chargeable minutes give 45 minutes.
                var nonChargeable = NonChargeableDuration;
                var charge = ChargeableDuration;
                if (charge != null && nonChargeable != null)
                    return nonChargeable + charge;
                return null;
            }
        }
    }


}
