/*
 * Internal orderings for formatting a person's name, numbered 1 to 5.
 */
namespace BelvoVio.GraphQL.Client.Models.Formatters
{
    internal enum NameStyle
    {
        FirstLast = 1,
        TitleFirstLast = 2,
        TitleFirstMiddleLast = 3,
        LastFirst = 4,
        LastFirstTitle = 5
    }
}
