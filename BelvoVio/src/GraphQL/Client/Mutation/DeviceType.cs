/*
 * Platform of the device being registered: Android or iOS.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    public enum DeviceType
    {
        Android,
        I_OS
    }
}
