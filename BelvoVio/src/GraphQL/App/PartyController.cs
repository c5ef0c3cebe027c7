/*
 * Coordinates party and staff lookups and changes against the GraphQL client, and publishes every
 * result on one shared Rx subject. Each public request method queues its client call on the
 * injected scheduler and blocks that queued work until the call completes. Party detail, document
 * and message fetches share a per-id cache, so each later fetch merges into what earlier ones
 * stored. Consumers take results from PartySubscription, matching paged results by QueryId, or get
 * a per-party BehaviorSubject from GetNameSubscription.
 */
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace BelvoVio.GraphQL.App
{
    public class PartyController
    {
        /// <summary>
        /// Every client call in this class is queued here, so the scheduler decides which thread
        /// runs it and whether calls overlap.
        /// </summary>
        readonly IScheduler _scheduler;
        /// <summary>
        /// Passed as the error callback to every Query and Mutate call, so failures reach the
        /// caller here rather than through PartySubscription.
        /// </summary>
        readonly Action<GraphResult<IGraphObject>> _onErrorAction;
        /// <summary>
        /// Holds the latest party seen for each id; the details, documents, messages and note paths
        /// each read from it and write back to it.
        /// </summary>
        readonly IDictionary<int, Party> _partyCache;
        /// <summary>
        /// Guards reads and writes of _partyCache; the Party objects taken from it are changed
        /// outside the lock.
        /// </summary>
        readonly object _partyLock;

        /// <summary>
        /// Single output stream for all results of every type, so subscribers filter by result type
        /// or QueryId. GetNameSubscription subscribes to whatever instance is set when it is
        /// called.
        /// </summary>
        public Subject<IGraphObject> PartySubscription { get; set; }

        public PartyController(IScheduler scheduler, Action<GraphResult<IGraphObject>> onErrorAction)
        {
            _scheduler = scheduler;
            _onErrorAction = onErrorAction;

            PartySubscription = new Subject<IGraphObject>();
            _partyCache = new Dictionary<int, Party>();
            _partyLock = new object();
        }

        /// <summary>
        /// The continuation's StartIndex and PageSize pick the page, and its TokenID is stamped
        /// onto the result as QueryId so the caller can match each page to its request.
        /// </summary>
        public void GetPartyList(LookupPartyList query, ContinuationToken continuation)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance
                           .Query(new PartyListQuery(continuation.StartIndex,
                                                     continuation.PageSize,
                                                     query.Filter,
                                                     query.Type), (result) =>
                {
                    result.QueryId = continuation.TokenID;
                    PartySubscription.OnNext(result);
                },
                _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Seeded with the cached party, or null if none is cached yet, so a new subscriber gets a
        /// value at once. After that it receives only PartyMasterQuery results whose
        /// PartyDetails.Id equals nameId. It starts no fetch itself; GetPartyById has to be called
        /// to get fresh data.
        /// </summary>
        public BehaviorSubject<Party> GetNameSubscription(int nameId)
        {
            Party cachedParty;
            lock (_partyLock)
            {
                _partyCache.TryGetValue(nameId, out cachedParty);
            }

            var sub = new BehaviorSubject<Party>(cachedParty);
            PartySubscription
                 .Where(s => s is PartyMasterQuery)
                 .Subscribe(s =>
                 {
                     var masterQuery = s as PartyMasterQuery;
                     if (masterQuery.PartyDetails.Id == nameId)
                     {
                         sub.OnNext(masterQuery.PartyDetails);
                     }
                 });

            return sub;
        }

        public void GetPartyById(int nameId)
        {
            // The details query finishes before the access mutation starts, because each call is
            // waited on inside the same scheduled action.
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance
                            .Query(new PartyDetailsQuery(nameId), result =>
                            {
                                Party cachedParty;
                                lock (_partyLock)
                                {
                                    cachedParty = _partyCache.FirstOrDefault(s => s.Key == nameId).Value;
                                }

                                // Documents and messages come from their own queries, so they are
                                // copied from the cached party onto the fresh details to keep a
                                // details refresh from dropping lists already loaded.
                                if (cachedParty is Party)
                                {
                                    var documents = cachedParty.Documents;
                                    var messages = cachedParty.Messages;
                                    result.PartyDetails.Documents = documents;
                                    result.PartyDetails.Messages = messages;
                                }

                                lock (_partyLock)
                                {
                                    // The cache now holds the freshly fetched details, carrying
                                    // the copied lists, in place of the old object.
                                    _partyCache.AddReplace(nameId, result.PartyDetails);
                                }

                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();

                // Runs after the details are published; its success result is ignored and only
                // failures are reported through _onErrorAction.
                GraphClient.Instance
                           .Mutate(new AddPartyUserAccessMutation(nameId),
                                   result => { },
                                   _onErrorAction).Wait();
            });
        }

        public void GetPartyDocuments(int nameId)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance
                            .Query(new PartyDocumentsQuery(nameId), result =>
                            {
                                Party cachedParty;
                                lock (_partyLock)
                                {
                                    // On a missing key FirstOrDefault returns a default pair whose
                                    // Value is null, so the type check below fails and the merge
                                    // is skipped.
                                    cachedParty = _partyCache.FirstOrDefault(s => s.Key == nameId).Value;
                                }

                                if (cachedParty is Party)
                                {
                                    // Only the documents list of the cached party is replaced, and
                                    // the result's Individual and Organisation are pointed at the
                                    // cached party, so its other fields and messages are kept. The
                                    // cache entry is then replaced with result.PartyDetails as
                                    // read after these assignments.
                                    cachedParty.Documents = result.PartyDetails.Documents;
                                    result.Individual = cachedParty as Individual;
                                    result.Organisation = cachedParty as Organisation;
                                }

                                lock (_partyLock)
                                {
                                    _partyCache.AddReplace(nameId, result.PartyDetails);
                                }

                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();
            });
        }

        public void GetPartyMessages(int nameId)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance
                            .Query(new PartyMessagesQuery(nameId), result =>
                            {
                                Party cachedParty;
                                lock (_partyLock)
                                {
                                    cachedParty = _partyCache.FirstOrDefault(s => s.Key == nameId).Value;
                                }

                                if (cachedParty is Party)
                                {
                                    // Same merge as GetPartyDocuments, but replacing only the
                                    // messages list of the cached party.
                                    cachedParty.Messages = result.PartyDetails.Messages;
                                    result.Individual = cachedParty as Individual;
                                    result.Organisation = cachedParty as Organisation;
                                }

                                lock (_partyLock)
                                {
                                    _partyCache.AddReplace(nameId, result.PartyDetails);
                                }

                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// The result is published as is, without touching the cache.
        /// </summary>
        public void GetDocumentUrl(int nameId, int documentId, bool convertMail)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance
                            .Query(new PartyDocumentUrlQuery(nameId, documentId, convertMail), result =>
                            {
                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();
            });
        }

        public void GetMatterList(LookupMatterList query, ContinuationToken continuation)
        {
            _scheduler.Schedule(() =>
            {
                // PageSize comes before StartIndex here, unlike the party and staff list queries.
                // NameId.Value throws inside the scheduled action if NameId is null.
                GraphClient.Instance
                          .Query<PartyMattersMasterQuery>(new PartyMattersQuery(query.NameId.Value, continuation.PageSize, continuation.StartIndex), result =>
                            {
                                result.QueryId = continuation.TokenID;
                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();
            });
        }


        public void FavouriteParty(int nameId, bool shouldFavourite)
        {
            _scheduler.Schedule(() =>
            {
                // The mutation result is published unchanged and the cache is left alone, so a
                // cached party keeps its old favourite state until it is fetched again.
                GraphClient.Instance
                          .Mutate(new FavouritePartyMutation(shouldFavourite, nameId), result =>
                           {
                               PartySubscription.OnNext(result);
                           },
                           _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// The id Guid is copied onto the mutation result as QueryId so the caller can pick out its
        /// own note result. fromNotes decides whether the cached party is also updated locally.
        /// </summary>
        public void AddPartyNote(string name, string subject, string comment, int nameId, Guid id, int? matterId, string reference, bool fromNotes=true)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance
                           .Mutate(new CreatePartyNoteMutation(nameId, subject, comment, matterId, reference), result =>
                            {
                                if (fromNotes)
                                {
                                    Party cachedParty;
                                    lock (_partyLock)
                                    {
                                        cachedParty = _partyCache.FirstOrDefault(s => s.Key == nameId).Value;
                                    }

                                    if (cachedParty is Party)
                                    {
                                        // update the view immediately by adding the note
                                        var _partyMessages = new[] { new PartyMessage { Text = comment, PartyId = nameId, LastUpdate = DateTime.Now, EnteredBy = name } };
                                        // Null when messages were never fetched for this party.
                                        // cachedParty itself is null if the party was never cached, in
                                        // which case the cache update is skipped and only the mutation
                                        // result is published.
                                        if (cachedParty.Messages != null)
                                        {
                                            // The new note is placed in front of the existing
                                            // messages, so it appears first. Concat takes the old
                                            // sequence as its argument before the assignment, so
                                            // the new sequence does not refer to itself.
                                            cachedParty.Messages = _partyMessages.Concat(cachedParty.Messages);
                                        }
                                        else
                                        {
                                            cachedParty.Messages = _partyMessages.ToList();
                                        }

                                        lock (_partyLock)
                                        {
                                            _partyCache.AddReplace(nameId, cachedParty);
                                        }

                                        // A new PartyMasterQuery is published with either
                                        // Individual or Organisation set, so subscribers filtering
                                        // for PartyMasterQuery, such as GetNameSubscription, see
                                        // the added note without a new fetch.
                                        var individual = cachedParty as Individual;
                                        if (individual is Individual)
                                        {
                                            PartySubscription.OnNext(new PartyMasterQuery
                                            {
                                                Individual = individual
                                            });
                                        }
                                        else
                                        {
                                            var org = cachedParty as Organisation;
                                            if (org is Organisation)
                                            {
                                                PartySubscription.OnNext(new PartyMasterQuery
                                                {
                                                    Organisation = org
                                                });
                                            }
                                        }
                                    }
                                }

                                // This is published whether or not the cache was updated, after
                                // any local PartyMasterQuery update.
                                result.QueryId = id;
                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// Paged like GetPartyList, with TokenID stamped as QueryId, but takes no type argument and
        /// does not touch the party cache.
        /// </summary>
        public void GetStaffList(LookupStaffList query, ContinuationToken continuation)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance
                            .Query(new StaffListQuery(continuation.StartIndex,
                                                      continuation.PageSize,
                                                      query.Filter), (result) =>
                            {
                                result.QueryId = continuation.TokenID;
                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();
            });
        }

        public void GetStaffById(int nameId)
        {
            _scheduler.Schedule(() =>
            {
                // Staff details are published directly and are not stored in the party cache.
                GraphClient.Instance
                            .Query<StaffMasterQuery>(new StaffDetailsQuery(nameId), result =>
                            {

                                PartySubscription.OnNext(result);
                            },
                            _onErrorAction).Wait();
            });
        }
    }
}
