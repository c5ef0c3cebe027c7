/*
 * Internal choice of single-line or multi-line address format, numbered from 1.
 */
namespace BelvoVio.GraphQL.Client.Models.Formatters
{
    internal enum AddressStyle
    {
        SingleLine = 1,
        MultiLine = 2
    }
}
