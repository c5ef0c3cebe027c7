/*
 * Wraps a charge rate as a selectable cell with display text, built either from a ChargeRate
 * directly or from a PEChargeRate copied into a new ChargeRate.
 */
using BelvoVio.GraphQL.Client.Models.Timesheet;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public class ChargeRateCellModel
    {
        public bool IsSelected { get; set; }
        public ChargeRate ChargeRate { get; set; }
        public string DisplayText { get; set; }
        public string Rate { get; set; }

        public ChargeRateCellModel(ChargeRate activity, bool isSelected = false)
        {
            ChargeRate = activity;
            DisplayText = activity.Description;
            IsSelected = isSelected;
            // The C format applies the current culture's currency style; only this constructor
            // sets Rate, so cells built from PEChargeRate keep it null.
            Rate = $"{ChargeRate.Rate:C}";
        }
        public ChargeRateCellModel(PEChargeRate activity, bool isSelected)
        {
            ChargeRate = new ChargeRate { Description = activity.StringValue, Id = activity.Id, Rate = activity.MoneyValue};
            DisplayText = activity.StringValue;
            IsSelected = isSelected;
        }
    }
}
