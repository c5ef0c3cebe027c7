/*
 * Returns the current CultureInfo for formatting and localisation.
 */
using System.Globalization;

namespace BelvoVio
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
