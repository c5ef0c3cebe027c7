/*
 * The tabs of a matter view; ConnectMenuButton uses these as its Type.
 */
namespace BelvoVio.Features.BelvoVio_Mobile
{
    public enum MatterTabs
    {
        Summary,
        Parties,
        Notes,
        Documents,
        Timeline,
        Data,
        Useful_Info,
        Useful_Links,
        Contact_Us,
    }
}
