/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace BelvoVio.Controls
{
    public class RvCardEntry
    {
        public RvCardEntry()
        {
        }
    }
}
