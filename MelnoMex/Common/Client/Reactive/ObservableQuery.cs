/*
 * Each query from the source and each Continue runs one page lookup. SerialDisposable keeps only
 * the latest lookup subscribed, so a page still pending from an earlier lookup is dropped. Pages
 * from all lookups come out of one Subject to every subscriber.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BelvoVio.GraphQL.App;
using MelnoMex.Interfaces.Client.Reactive;

namespace MelnoMex.Common.Client.Reactive
{
    /// <summary>
    /// The view RrObservable.CreateViewFromQuery builds. A new query resets paging to the first
    /// page; the token learns from each page whether more remain (the page's own token).
    /// </summary>
    public class ObservableQuery<TResult, TQuery> : IObservableQuery<Continuation<TResult>, TQuery>
    {
        private readonly Func<TQuery, ContinuationToken, IObservable<Continuation<TResult>>> _lookup;
        private readonly IScheduler _scheduler;
        private readonly Subject<Continuation<TResult>> _pages = new Subject<Continuation<TResult>>();
        private readonly SerialDisposable _running = new SerialDisposable();
        private readonly IDisposable _queries;

        public ObservableQuery(IObservable<TQuery> queries, ContinuationToken token, Func<TQuery, ContinuationToken, IObservable<Continuation<TResult>>> lookup, IScheduler scheduler = null)
        {
            _lookup = lookup;
            _scheduler = scheduler;
            Token = token ?? new ContinuationToken();
            // Subscribing here means a source that emits at once can fetch before anyone
            // subscribes to the pages, and that page is not replayed later.
            _queries = queries.Subscribe(q =>
            {
                Query = q;
                Token.StartIndex = 0;
                Token.TotalCount = 0;
                Fetch();
            });
        }

        public TQuery Query { get; private set; }

        public ContinuationToken Token { get; private set; }

        public bool CanContinue { get { return Token.CanContinue; } }

        public void Continue()
        {
            if (!CanContinue) return;

            Token.Continue();
            Fetch();
        }

        private void Fetch()
        {
            var page = _lookup(Query, Token);
            // With a scheduler, subscribing to the lookup happens there instead of on the calling
            // thread.
            if (_scheduler != null) page = page.SubscribeOn(_scheduler);

            _running.Disposable = page.Subscribe(p =>
            {
                // A page carrying its own token copies only TotalCount into the shared token;
                // StartIndex stays where Continue moved it, and a page with no token or the same
                // token changes nothing.
                if (p.Token != null && !ReferenceEquals(p.Token, Token)) Token.TotalCount = p.Token.TotalCount;
                _pages.OnNext(p);
            }, _pages.OnError);
        }

        public IDisposable Subscribe(IObserver<Continuation<TResult>> observer)
        {
            return _pages.Subscribe(observer);
        }

        public void Dispose()
        {
            _queries.Dispose();
            _running.Dispose();
            _pages.OnCompleted();
        }
    }
}
