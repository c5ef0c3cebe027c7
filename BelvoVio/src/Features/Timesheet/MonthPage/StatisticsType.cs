/*
 * Which month statistic is shown: chargeable, non-chargeable, or the total.
 */
namespace BelvoVio.Features.Timesheet.MonthPage
{
    public enum StatisticsType
    {
        Chargeable,
        NonChargeable,
        Total
    }
}
