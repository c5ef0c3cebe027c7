/*
 * Names the external source systems data can come from, ten in all.
 */
namespace BelvoVio.Common
{
    public enum SourceSystem
    {
        Leap,
        InProtech,
        FilePro,
        OpenPractice,
        Aderant,
        Import,
        Infinity,
        PracticeEvolved,
        Coyote,
        Lawmaster

    }
}
