using System;
using BelvoVio.GraphQL.App;

namespace MelnoMex.Interfaces.Client.Reactive
{
    /// <summary>
    /// A live view of a paged lookup: it publishes each page for the latest query; Continue asks
    /// for the next page of that query while CanContinue.
    /// </summary>
    public interface IObservableQuery<TResult, TQuery> : IObservable<TResult>, IDisposable
    {
        TQuery Query { get; }

        ContinuationToken Token { get; }

        bool CanContinue { get; }

        void Continue();
    }
}
