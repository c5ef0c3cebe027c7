/*
 * Lookup contract: an observable of result arrays and an observable of HasMoreStuff flags.
 */
using System;
using System.Reactive.Subjects;

namespace MelnoMex.BelvoVio.Domain.Automation
{
    public interface ILookupStuff<TStuff>
    {
        IObservable<TStuff[]> View { get; }
        IObservable<bool> HasMoreStuff { get; }
    }
}
