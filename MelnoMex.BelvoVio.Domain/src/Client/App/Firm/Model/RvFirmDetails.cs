/*
 * Holds firm state for the client: the firm model, tenant settings, a map of staff details by name
 * key, and a cache of staff summaries. AddName stores a detail and publishes its key on
 * _staffChanged, and StaffSubscription filters that stream for one key. Staff summaries come
 * through the command service. GetSummariesFor turns a query subject into a continuation-paged
 * view whose pages come from Lookup. Each page is merged into Details and logged as either a
 * partial or a complete retrieval. The Configure overloads send menu-button commands through the
 * same service and are wrapped in DoWork.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.Common.Client.Reactions.Interfaces;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.BelvoVio.Client.App.Model;
using MelnoMex.BelvoVio.Client.App.Name.Model;
using MelnoMex.BelvoVio.Domain.Client.App.Firm.Queries;
using MelnoMex.BelvoVio.Domain.Commanding;
using System.Reactive.Disposables;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.App.Events;
using MelnoMex.BelvoVio.Client.App.User.Commands;
using MelnoMex.BelvoVio.Client.Commands;
using MelnoMex.BelvoVio.Domain.Client.Configuration;
using MelnoMex.BelvoVio.Domain.Data.Querys;
using MelnoMex.BelvoVio.Domain.Events;
using BelvoVio.GraphQL.App;

namespace MelnoMex.BelvoVio.Domain.Client.App.Firm.Model
{
    public class RvFirmDetails : RvFeatureWithEstimate
    {
        public RvFirmSettings Settings;
        public RvFirm Model;
        private Subject<string> _staffChanged;
        private readonly ICommandService _cmdService;
        private readonly Func<ISubject<StaffDetailsQuery>, ContinuationToken, IScheduler, IObservableQuery<Continuation<RvStaffSummary[]>, StaffDetailsQuery>> _detailsStreamF;

        public Dictionary<string, RjStaffDetail> Names { get; set; }

        /// <summary>
        /// Starts as an empty array, so the first Union in DownloadSummaries always has a non-null
        /// cache to merge with.
        /// </summary>
        public RvStaffSummary[] Details = new RvStaffSummary[0];

        public RvFirmDetails(RvFirm model, ICommandService cmdService, IConfigurationProvider tenantProvider)
        {
            Settings = new RvFirmSettings(new CommandServiceConfigurationProvider(cmdService, tenantProvider, () => new LookupFirmSettings()));
            _cmdService = cmdService;
            Model = model;
            Names = new Dictionary<string, RjStaffDetail>();
            _staffChanged = new Subject<string>();
            // Each query value becomes a LookupStaffSummaries with that value's filter and the
            // current continuation token. Every page therefore passes through Lookup and lands in
            // the Details cache.
            _detailsStreamF = (query, token, scheduler)
                => query
                .CreateViewFromQuery(token, (qry, ct) => Lookup(new LookupStaffSummaries(qry.Filter, ct)));

        }

        public void ClearFirm()
        {
            Model = new RvFirm();
        }

        public IObservable<RjStaffDetail> StaffSubscription(string nameKey)
        {
            var sub = new Subject<RjStaffDetail>();
            // Only keys published after subscribing are emitted, and the value is read from Names
            // when the notification arrives.
            _staffChanged.Subscribe(s =>
            {
                if (nameKey == s)
                    sub.OnNext(Names[s]);
            });

            return sub;
        }

        public void AddName(string nameKey, RjStaffDetail name)
        {
            // Recreates the map if a caller has set the public Names property to null.
            Names = Names ?? new Dictionary<string, RjStaffDetail>();

            if (!Names.ContainsKey(nameKey))
            {
                Names.Add(nameKey, name);
            }
            else
            {
                Names[nameKey] = name;
            }

            _staffChanged.OnNext(nameKey);
        }

        public RjStaffDetail GetByNameKey(string nameKey)
        {
            // Returns null for an unknown key instead of throwing.
            return Names.ContainsKey(nameKey) ? Names[nameKey] : null;
        }

        public IObservableQuery<Continuation<RvStaffSummary[]>, StaffDetailsQuery> GetSummariesFor(ISubject<StaffDetailsQuery> query, ContinuationToken token, IScheduler scheduler = null)
        {
            return _detailsStreamF(query, token, scheduler);
        }

        public IObservable<DomainCommandResult<bool>> Configure(ConfigureMobileMenuButtonsForTenant cmd)
        {
            return DoWork(_cmdService.Run(cmd));
        }

        public IObservable<DomainCommandResult<bool>> Configure(ConfigureTimeMenuButtonsForTenant cmd)
        {
            return DoWork(_cmdService.Run(cmd));
        }

        public IObservable<Continuation<RvStaffSummary[]>> Lookup(LookupStaffSummaries query)
        {
            // Do runs DownloadSummaries on each page as it arrives, so Details is updated before
            // downstream observers see that page.
            return DoWork(_cmdService.Run(query))
                .Do(s => DownloadSummaries(s));
        }

        public void DownloadSummaries(Continuation<RvStaffSummary[]> summaries)
        {
            // Union puts the new records first and drops duplicates by RvStaffSummary's default
            // equality, which is reference equality. For example, new [A, B] merged with cached
            // [B, C] gives [A, B, C] only if both B entries are the same instance.
            Details = summaries.Records.Union(Details).ToArray();
            // A token that can continue marks this page as partial, and the last page logs
            // QueryRetreived instead. The cast gives both branches of the conditional a common
            // type.
            LogChange(summaries.Token.CanContinue ? (ITenantDomainEvent) new PartialQueryRetreived<RvStaffSummary>(summaries.Records) : new QueryRetreived<RvStaffSummary>(summaries.Records));
        }
    }
}
