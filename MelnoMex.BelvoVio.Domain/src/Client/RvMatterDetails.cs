/*
 * Keeps client-side matter state: a dictionary of matters keyed by file number with per-file
 * change notifications, and a merged list of matter summaries fetched page by page.
 * GetSummariesFor turns a stream of MatterDetailsQuery values into paged LookupMatterSummaries
 * requests. Each returned page passes through DownloadSummaries, which merges it into Details and
 * logs a partial or complete retrieval event on Output. Other calls forward note-subject and
 * message commands to the command service inside DoWork.
 */
using BelvoVio.GraphQL.App;

namespace MelnoMex.BelvoVio.Domain.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using MelnoMex.Common.Client.Reactive;
    using MelnoMex.Common.Client.Reactions.Interfaces;
    using MelnoMex.Interfaces.Client.Reactive;
    using MelnoMex.BelvoVio.Client.App;
    using MelnoMex.BelvoVio.Client.App.Events;
    using MelnoMex.BelvoVio.Client.App.Matter.Commands;
    using MelnoMex.BelvoVio.Client.App.Matter.Model;
    using MelnoMex.BelvoVio.Client.App.Name.Model;
    using MelnoMex.BelvoVio.Client.Commands;
    using MelnoMex.BelvoVio.Domain.Client.Timesheet.Queries;
    using MelnoMex.BelvoVio.Domain.Commanding;
    using MelnoMex.BelvoVio.Domain.Data.Commands;
    using MelnoMex.BelvoVio.Domain.Events;
    using MelnoMex.Interfaces.Client;
    
    public class MatterDetailsQuery
    {
        public string Filter { get; set; }
        public LookupMatterSummaries.FilterOptionsStatus Status { get; set; }
        public LookupMatterSummaries.FilterOptionsType Options { get; set; }
        public string NameKey { get; set; }

        public MatterDetailsQuery()
		{
            // Status defaults to All, while Filter, Options and NameKey stay null until set. A
            // blank NameKey is sent as an empty string.
            Status = LookupMatterSummaries.FilterOptionsStatus.All;
        }
    }

    public class RvMatterDetails : RvFeature
    {
        private readonly ICommandService _cmdService;
        private readonly Func<ISubject<MatterDetailsQuery>, ContinuationToken, IScheduler, IObservableQuery<Continuation<RvMatterSummary[]>, MatterDetailsQuery>> _detailsStreamF;
        public RvNoteSubject[] NoteSubjects;
        private Matters _matters;
        public RvMatterSummary[] Details = new RvMatterSummary[0];
        Subject<string> _mattersChanged;

        public RvMatterDetails(Matters matters, ICommandService cmdService)
        {
             _mattersChanged = new Subject<string>();
            _cmdService = cmdService;
            _matters = matters;
            _detailsStreamF = MkLookupMatterSummaryStreamCompiled;
        }

        public IObservable<RjMatter> MatterSubscription(string filenumber)
        {
            var sub = new Subject<RjMatter>();
            // Each call creates a fresh subject and subscription. A subscriber sees nothing until
            // AddMatter(RjMatter) next fires for this file number, and then receives the matter as
            // currently stored.
            _mattersChanged.Subscribe(s =>
                                          {
                                              if (s==filenumber)
                                              {
                                                  sub.OnNext(GetByFileNumber(filenumber));
                                              }
                                          });
            return sub;
        }
        
        public RjMatter GetByFileNumber(string filenumber)
        {
            // Returns null for an unknown file number instead of throwing.
            if (!_matters.ByFileNumber.ContainsKey(filenumber)) return null;
            return _matters.ByFileNumber[filenumber];
        }

        public void ClearMatter(string filenumber)
        {
            // The indexer inserts or replaces, so any existing matter is swapped for an empty one.
            // No change notification is raised.
            _matters.ByFileNumber[filenumber] = new RjMatter(filenumber);
        }

        public void AddMatter(string filenumber)
        {
            // Leaves an existing entry untouched and, unlike the RjMatter overload, raises no
            // change notification.
            if (!_matters.ByFileNumber.ContainsKey(filenumber)) _matters.ByFileNumber.Add(filenumber, new RjMatter(filenumber));
        }

        public void AddMatter(RjMatter matter)
        {
            // Creates the dictionary if it is absent, then inserts or overwrites by file number,
            // and only then notifies MatterSubscription listeners.
            if (_matters.ByFileNumber == null) _matters.ByFileNumber=new Dictionary<string, RjMatter>();
            if(!_matters.ByFileNumber.ContainsKey(matter.FileNumber)) _matters.ByFileNumber.Add(matter.FileNumber, matter);
            else  _matters.ByFileNumber[matter.FileNumber] = matter;
            _mattersChanged.OnNext(matter.FileNumber);
        }

        IObservableQuery<Continuation<RvMatterSummary[]>, MatterDetailsQuery> MkLookupMatterSummaryStreamCompiled(ISubject<MatterDetailsQuery> query, ContinuationToken token, IScheduler scheduler)
        {
            // For each query value and continuation token, builds a LookupMatterSummaries request
            // and sends it through Lookup, so every page is merged and logged.
            return RrObservable.CreateViewFromQuery(query, token, (MatterDetailsQuery qry, ContinuationToken ct) => Lookup(new LookupMatterSummaries(qry.Filter, qry.Options, qry.Status, ct) { NameKey = string.IsNullOrWhiteSpace(qry.NameKey) ? "" : qry.NameKey }), null);
        }

        public IObservableQuery<Continuation<RvMatterSummary[]>, MatterDetailsQuery> GetSummariesFor(ISubject<MatterDetailsQuery> query, ContinuationToken token, IScheduler scheduler = null)
        { 
            return _detailsStreamF(query,token,scheduler);
        }

        private bool IsValid(RvMatterSummary m, LookupMatterSummaries.FilterOptionsStatus options)
        {
            // All and any unlisted status accept every summary. Complete keeps completed matters
            // and Current keeps the rest.
            switch (options)
            {
                case LookupMatterSummaries.FilterOptionsStatus.All :
                    return true;                    
                case LookupMatterSummaries.FilterOptionsStatus.Complete :
                    return m.IsComplete;
                case LookupMatterSummaries.FilterOptionsStatus.Current :
                    return !m.IsComplete;
                default :
                    return true;
            }

        }

        public void GetNoteSubjects()
        {
            var qry = new LookupNoteSubjects();
            // WaitR blocks the caller until the query yields, and then NoteSubjects holds the
            // result.
            NoteSubjects = DoWork(_cmdService.Run(qry)).WaitR();
        }

        public IObservable<Continuation<RvMatterSummary[]>> Lookup(LookupMatterSummaries query)
        {
            // DoWork raises IsWorking for the request, and Do merges each page as it is emitted,
            // so Details changes only while someone subscribes.
            return DoWork(_cmdService.Run(query)).Do(DownloadSummaries);
        }

        public void DownloadSummaries(Continuation<RvMatterSummary[]> summaries)
        {
            // Union places the new page first, then keeps earlier entries not equal to any new
            // record. For example, with Details [A, B] and a page [B, C], Details becomes [B, C,
            // A].
            Details = summaries.Records.Union(Details).ToArray();
            // A token that can no longer continue marks the final page and logs QueryRetreived,
            // while earlier pages log PartialQueryRetreived. Both carry only this page's records.
            LogChange(!summaries.Token.CanContinue ? (ITenantDomainEvent)new QueryRetreived<RvMatterSummary>(summaries.Records) : new PartialQueryRetreived<RvMatterSummary>(summaries.Records));
        }

        public IObservable<IDomainCommandResult<long>> AttachMessage(AttachMatterMessageCmd cmd)
        {
            return DoWork(_cmdService.Run(cmd));
        }
    }
}
