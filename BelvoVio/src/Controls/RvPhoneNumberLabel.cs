/*
 * Adds no members of its own; it is simply an RvLabel subclass.
 */
namespace BelvoVio.Controls
{
    public class RvPhoneNumberLabel : RvLabel
    {
        public RvPhoneNumberLabel()
        {
        }

    }
}
