/*
 * The six tabs of a party view, from summary to matters.
 */
namespace BelvoVio.Features.BelvoVio_Mobile
{
    public enum PartyTabs
    {
        Summary,
        Contacts,
        Documents,
        Notes,
        Stats,
        Matters,
    }
}
