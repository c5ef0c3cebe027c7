/*
 * ThrowExceptions turns an unsuccessful result into a DomainCommandException carrying only the
 * error's message text, and returns quietly on success.
 */
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Client.Commands
{
    public static class DomainCommandExtensions
    {
        public static void ThrowExceptions<T>(this IDomainCommandResult<T> result)
        {
            if (!result.WasSuccessful)
                throw new DomainCommandException(result.Error.Message);
        }
    }
}
