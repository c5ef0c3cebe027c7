using System;
using System.Reactive.Linq;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain.Data.Commands;

namespace MelnoMex.BelvoVio.Client.Commands
{
    /// <summary>
    /// What the command service answered for a domain command: its result and the events it
    /// caused, or the error it failed with.
    /// </summary>
    public class DomainCommandResult<T> : IDomainCommandResult<T>
    {
        public T Result { get; private set; }

        public IEvent[] SideEffects { get; private set; }

        public Exception Error { get; private set; }

        public bool WasSuccessful { get { return Error == null; } }

        public DomainCommandResult()
        {
            SideEffects = new IEvent[0];
        }

        public DomainCommandResult(T result, IEvent[] sideEffects, Exception error = null)
        {
            Result = result;
            SideEffects = sideEffects ?? new IEvent[0];
            Error = error;
        }

        public IObservable<DomainCommandResult<T>> ToObservable()
        {
            return Observable.Return(this);
        }
    }
}
