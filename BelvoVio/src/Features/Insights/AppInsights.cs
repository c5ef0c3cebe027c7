/*
 * Declares an AppInsights class that has no members or behavior.
 */
namespace BelvoVio.Features.Insights
{
    public class AppInsights
    {

    }
}
