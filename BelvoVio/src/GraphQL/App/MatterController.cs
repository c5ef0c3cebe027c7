/*
 * Runs GraphQL queries and mutations about matters on a given scheduler and publishes every result
 * through one shared subject, MatterSubscription, while errors go to the callback given at
 * construction. Each public method except GetFilenumberSubscription schedules its work and waits
 * on the client call inside that scheduled action. Detail, message and note results also update a
 * per-matter cache guarded by one lock, so message and document lists survive later detail
 * refreshes. GetFilenumberSubscription reads that cache and filters the shared subject down to one
 * matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.App
{
    /// <summary>
    /// Dictionary helpers used by the controller below.
    /// </summary>
    public static class CollectionsExtensions
    {
        /// <summary>
        /// Sets the value whether or not the key exists, so a repeated key overwrites the old entry
        /// instead of throwing as Add would.
        /// </summary>
        public static void AddReplace<Tk, Tv>(this IDictionary<Tk, Tv> dict, Tk key, Tv value)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = value;
            }
            else
            {
                dict.Add(key, value);
            }
        }
    }
    public class MatterController
    {
        private readonly IScheduler _scheduler;
        /// <summary>
        /// Single outlet for query results, mutation results and locally built MatterMasterQuery
        /// updates; subscribers tell them apart by runtime type and QueryId.
        /// </summary>
        public Subject<IGraphObject> MatterSubscription;
        private readonly Action<GraphResult<IGraphObject>> _onErrorAction;
        /// <summary>
        /// Latest known Matter per matter id; can hold a stub that has only Messages set, created
        /// by GetMatterMessages before any detail query has run.
        /// </summary>
        private readonly IDictionary<int, Matter> _matterCache;
        /// <summary>
        /// Guards every read and write of _matterCache, since query callbacks and
        /// GetFilenumberSubscription may run on different threads.
        /// </summary>
        private readonly object _matterLock;

        public MatterController(IScheduler scheduler, Action<GraphResult<IGraphObject>> onErrorAction)
        {
            _scheduler = scheduler;
            _onErrorAction = onErrorAction;
            MatterSubscription = new Subject<IGraphObject>();
            _matterCache = new Dictionary<int, Matter>();
            _matterLock = new object();
        }

        public void GetMatterList(LookupMatterList query, ContinuationToken continuation)
        {
            _scheduler.Schedule(() =>
            {
                // Paging comes from the token: StartIndex and PageSize select the slice, and the
                // filter, type and status come from the lookup.
                MatterListFragment matterListQuery = new MatterListFragment(continuation.StartIndex, continuation.PageSize, query.Filter, query.Type, query.Status);
                GraphClient.Instance.Query<MatterListQuery>(matterListQuery, result =>
                {
                    // Stamps the token id on the result so a subscriber can match this page to the
                    // request that asked for it.
                    result.QueryId = continuation.TokenID;
                    MatterSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }
        /// <summary>
        /// Returns a subject seeded with the cached matter, or null if the id is not cached, that
        /// then receives each MatterMasterQuery for this id; the inner subscription is tied to the
        /// given CompositeDisposable.
        /// </summary>
        public BehaviorSubject<Matter> GetFilenumberSubscription(int matterId, CompositeDisposable dispose)
        {
            Matter matter;
            lock (_matterLock)
            {
                _matterCache.TryGetValue(matterId, out matter);
            }

            BehaviorSubject<Matter> sub = new BehaviorSubject<Matter>(matter);

            MatterSubscription.Where(s => s is MatterMasterQuery)
                .Subscribe(s =>
                {
                    MatterMasterQuery result = s as MatterMasterQuery;
                    // The Where filter guarantees the cast succeeds, so result is not null here.
                    if (result.Matter.Id == matterId)
                        sub.OnNext(result.Matter);
                }).DisposedBy(dispose);

            return sub;
        }

        public void GetMatterDetails(int matterId)
        {
            _scheduler.Schedule(() =>
            {
                MatterDetailQuery matterDetailQuery = new MatterDetailQuery(matterId);
                GraphClient.Instance.Query(matterDetailQuery, result =>
                {
                    Matter current;
                    lock (_matterLock)
                    {
                        // A missing key yields the default pair, whose Value is null, which the
                        // check below handles.
                        current = _matterCache.FirstOrDefault(s => s.Key == matterId).Value;
                    }

                    // Carries the cached Documents and Messages onto the fresh result so a detail
                    // refresh does not drop lists loaded by GetMatterMessages or notes added by
                    // AddMatterNote.
                    if (current != null)
                    {
                        var documents = current.Documents;
                        var messages = current.Messages;
                        result.Matter.Documents = documents;
                        result.Matter.Messages = messages;
                    }

                    lock (_matterLock)
                    {
                        // Stores the merged result, replacing any stub or older entry for this id.
                        _matterCache.AddReplace(matterId, result.Matter);
                    }
                    MatterSubscription.OnNext(result);

                }, _onErrorAction).Wait();
                // Sent only after the detail query has been waited on; its result is ignored and
                // only failures reach the error callback.
                var mutationMatter = new AddMatterUserAccessMutation(matterId);
                GraphClient.Instance.Mutate(mutationMatter, result => { }, _onErrorAction)
                    .Wait();
            });
        }
        /// <summary>
        /// Same merge, cache and access-mutation steps as GetMatterDetails, but fetched with
        /// ConnectMatterDetailQuery.
        /// </summary>
        public void GetConnectMatterDetails(int matterId)
        {
            _scheduler.Schedule(() =>
            {
                ConnectMatterDetailQuery matterDetailQuery = new ConnectMatterDetailQuery(matterId);
                GraphClient.Instance.Query(matterDetailQuery, result =>
                {
                    Matter current;
                    lock (_matterLock)
                    {
                        current = _matterCache.FirstOrDefault(s => s.Key == matterId).Value;
                    }

                    if (current != null)
                    {
                        var documents = current.Documents;
                        var messages = current.Messages;
                        result.Matter.Documents = documents;
                        result.Matter.Messages = messages;
                    }

                    lock (_matterLock)
                    {
                        _matterCache.AddReplace(matterId, result.Matter);
                    }
                    MatterSubscription.OnNext(result);

                }, _onErrorAction).Wait();
                var mutationMatter = new AddMatterUserAccessMutation(matterId);
                GraphClient.Instance.Mutate(mutationMatter, result => { }, _onErrorAction)
                    .Wait();
            });
        }
        /// <summary>
        /// Publishes the document page as is; the cache is not touched, so Documents in the cache
        /// change only through detail results.
        /// </summary>
        public void GetMatterDocuments(int matterId, ContinuationToken continuation, string filter, string typeFilter)
        {
            _scheduler.Schedule(() =>
            {
                MatterDocumentQuery matterDocumentListQuery = new MatterDocumentQuery(matterId, continuation, filter, typeFilter);
                GraphClient.Instance.Query(matterDocumentListQuery, result =>
                {
                    MatterSubscription.OnNext(result);

                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Requests the list of document types and publishes it unchanged.
        /// </summary>
        public void GetMatterDocumentTypes()
        {
            _scheduler.Schedule(() =>
            {
                MatterDocumentTypeQuery matterDocumentListQuery = new MatterDocumentTypeQuery();
                GraphClient.Instance.Query(matterDocumentListQuery, result =>
                {
                    MatterSubscription.OnNext(result);

                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Fetches the messages of one matter and keeps them in the cache, creating an entry when
        /// none exists.
        /// </summary>
        public void GetMatterMessages(int matterId)
        {
            _scheduler.Schedule(() =>
            {
                MatterMessageQuery matterMessageQuery = new MatterMessageQuery(matterId);
                GraphClient.Instance.Query(matterMessageQuery, result =>
                {
                    Matter current;
                    lock (_matterLock)
                    {
                        current = _matterCache.FirstOrDefault(s => s.Key == matterId).Value;
                    }

                    if (current != null)
                    {
                        // Updates the cached matter in place, so a Matter object already pushed to
                        // subscribers sees the new messages too.
                        current.Messages = result.Matter.Messages;
                    }

                    lock (_matterLock)
                    {
                        // With no cached entry, stores a stub holding just the messages; a later
                        // GetMatterDetails then copies them onto the full matter.
                        _matterCache.AddReplace(matterId,
                            current ?? new Matter() { Messages = result.Matter.Messages });
                    }

                    MatterSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Creates a note on the server; when fromNotes is true it also adds the note to the cached
        /// messages so subscribers see it without refetching.
        /// </summary>
        public void AddMatterNote(string name, string subject, string comment, bool forInternal, int matterId, Guid id, bool byExternalUser, bool fromNotes = true)
        {
            _scheduler.Schedule(() =>
            {
                var mutationMatterNote = new CreateMatterNoteMutation(matterId, subject, comment, forInternal);
                GraphClient.Instance.Mutate(mutationMatterNote, result =>
                {
                    // The local cache update happens only after the mutation callback runs.
                    if (fromNotes)
                    {
                        Matter current;
                        lock (_matterLock)
                        {
                            current = _matterCache.FirstOrDefault(s => s.Key == matterId).Value;
                        }

                        // Only runs when fromNotes is true and a cached matter with non-null
                        // Messages exists. The new note is put first, so it shows ahead of the
                        // older ones.
                        if (current != null && current.Messages != null)
                        {
                            // Source picks External first whenever byExternalUser is true,
                            // otherwise Internal or Firm by forInternal; Date is local time at the
                            // moment the mutation callback runs.
                            current.Messages.Message = new[]{ new MatterMessage()
                            {
                                Comment = comment,
                                Source = byExternalUser? (int)MatterMessageSource.External : forInternal ? (int)MatterMessageSource.Internal : (int)MatterMessageSource.Firm,
                                MatterId = matterId,
                                Date = DateTime.Now,
                                EnteredBy = name
                            }}.Concat(current.Messages.Message);

                            lock (_matterLock)
                            {
                                _matterCache.AddReplace(matterId, current);
                            }

                            // Wraps the updated matter in a MatterMasterQuery so
                            // GetFilenumberSubscription subscribers for this id receive it.
                            MatterSubscription.OnNext(new MatterMasterQuery() { Matter = current });
                        }
                    }
                    // Tags the mutation result with the caller's id so the caller can pick out the
                    // response to its own note.
                    result.QueryId = id;
                    MatterSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Sets or clears the favourite flag on the server and publishes the mutation result; the
        /// cache is not changed.
        /// </summary>
        public void FavouriteMatter(int matterId, bool shouldFavourite)
        {
            _scheduler.Schedule(() =>
            {
                var mutationFavourite = new FavouriteMatterMutation(shouldFavourite, matterId);
                GraphClient.Instance.Mutate(mutationFavourite, result =>
                {
                    MatterSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Asks for the URL of one document, passing convertMail through to the query, and
        /// publishes the result.
        /// </summary>
        public void GetDocumentUrl(int matterId, int documentId, bool convertMail)
        {
            _scheduler.Schedule(() =>
            {
                MatterDocumentUrlQuery query = 
                    new MatterDocumentUrlQuery(matterId, documentId, convertMail);

                GraphClient.Instance.Query(query, result =>
                {
                    MatterSubscription.OnNext(result);

                }, _onErrorAction).Wait();
            });
        }
    }
}
