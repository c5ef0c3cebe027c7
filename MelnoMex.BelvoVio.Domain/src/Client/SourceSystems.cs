/*
 * Source system identifiers with fixed numeric values 0 through 7.
 */
namespace MelnoMex.BelvoVio.Domain.Client
{
    public enum SourceSystems
    {
        Leap = 0,
        InProtech = 1,
        FilePro = 2,
        OpenPractice = 3,
        Aderant = 4,
        Import = 5,
        PractiveEvolved = 6,
        Infinity = 7,
    }
}
