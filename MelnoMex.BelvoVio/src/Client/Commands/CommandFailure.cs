/*
 * A failed command result that adds an array of IEvent side effects to Failure<T>; the constructor
 * hands result and error to the base and leaves SideEffects null.
 */
using MelnoMex.Common.Client.Commands;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Client.Commands
{
    public class CommandFailure<T> : Failure<T>, IDomainCommandResult<T>
    {
        public IEvent[] SideEffects { get; private set; }

        public CommandFailure(T result, System.Exception error)
            : base(result, error)
        {
        }
    }
}
