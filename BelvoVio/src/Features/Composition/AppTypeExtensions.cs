/*
 * Extension checks that group AppType values: Time, Orbit and LOD all count as time apps, and only
 * Connect counts as connect.
 */
namespace BelvoVio.Features.Composition
{
    public static class AppTypeExtensions
    {
        public static bool IsTime(this AppType appType)
        {
            return appType == AppType.Time ||
                   appType == AppType.Orbit ||
                   appType == AppType.LOD;
        }

        public static bool IsConnect(this AppType appType)
        {
            return appType == AppType.Connect;
        }
    }
}
