using System;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    /// <summary>
    /// What a domain command gave back: its result, whether it worked (and the error when not),
    /// and the events it caused.
    /// </summary>
    public interface IDomainCommandResult<T>
    {
        T Result { get; }

        bool WasSuccessful { get; }

        Exception Error { get; }

        IEvent[] SideEffects { get; }
    }
}
