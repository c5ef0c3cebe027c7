/*
 * Selects staff parties, other parties, or both kinds together.
 */
namespace BelvoVio.Features.BelvoVio_Mobile.Matters
{
    public enum PartyTypes
    {
        Staff,
        Other,
        Both
    }
}
