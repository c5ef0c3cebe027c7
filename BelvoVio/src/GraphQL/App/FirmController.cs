/*
 * Loads firm and tenant data on a background scheduler and republishes it through Rx subjects that
 * screens can subscribe to. Each query method schedules a GraphClient call and blocks that work
 * item on it. On success the call either pushes the result to FirmSubscription or updates LogoUrl
 * and signals LogoSubscription; failures go to the shared error callback. The firm cache and
 * LogoUrl are the state shared between the loaders and the Get...Subscription methods. Those
 * methods hand out BehaviorSubjects seeded with the current value and refreshed on each signal.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Models.Firm;
using BelvoVio.GraphQL.Client.Query.Result;
using MelnoMex.BelvoVio.Domain;

namespace BelvoVio.GraphQL.App
{
    public class FirmController
    {
        private readonly IScheduler _scheduler;
        public Subject<IGraphObject> FirmSubscription;
        public Subject<string> LogoSubscription;
        private readonly Action<GraphResult<IGraphObject>> _onErrorAction;

        public string LogoUrl { get; set; }

        /// <summary>
        /// Starts as an empty Firm, so subscribers get a non-null value before the first load;
        /// GetFirms replaces it under _firmLock.
        /// </summary>
        private Firm _firmCache;
        private readonly object _firmLock;

        public FirmController(IScheduler scheduler, Action<GraphResult<IGraphObject>> onErrorAction)
        {
            _scheduler = scheduler;
            _onErrorAction = onErrorAction;

            FirmSubscription = new Subject<IGraphObject>();
            LogoSubscription = new Subject<string>();
            _firmCache = new Firm();
            _firmLock = new object();
        }

        /// <summary>
        /// Each signal on FirmSubscription re-sends the cached firm, not the signalled object, so a
        /// material-document result also pushes the current cache again; the inner subscription
        /// lasts until the caller disposes its CompositeDisposable.
        /// </summary>
        public BehaviorSubject<Firm> GetFirmSubscription(CompositeDisposable dispose)
        {
            var sub = new BehaviorSubject<Firm>(_firmCache);
            FirmSubscription
                .Subscribe(s => { sub.OnNext(_firmCache); })
                .DisposedBy(dispose);

            return sub;
        }

        public BehaviorSubject<string> GetLogoSubscription(CompositeDisposable dispose)
        {
            // Seeded with LogoUrl, which is null until something sets it, so subscribers must cope
            // with a null first value.
            var sub = new BehaviorSubject<string>(LogoUrl);
            LogoSubscription
                .Subscribe(s => { sub.OnNext(LogoUrl); })
                .DisposedBy(dispose);

            return sub;
        }

        public void GetGeneralMaterials()
        {
            // These are two separate work items, so the firm and tenant results can arrive in
            // either order.
            _scheduler.Schedule(GetFirms);
            _scheduler.Schedule(GetTenant);
        }

        public void GetMaterialDocument(string documentName)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query<MaterialDocumentFirmQuery>(new MaterialDocumentFirmQuery(documentName), result =>
                {
                    FirmSubscription.OnNext(result);
                }, _onErrorAction).Wait();
            });
        }


        private void GetFirms()
        {
            GraphClient.Instance.Query<FirmQuery>(new FirmQuery(), result =>
            {
                lock (_firmLock)
                {
                    _firmCache = result.Firm;
                    FirmSubscription.OnNext(result);
                }
            }, _onErrorAction).Wait();
        }

        private void GetTenant()
        {
            GraphClient.Instance.Query<TenantQuery>(new TenantQuery(), TenantSuccess, _onErrorAction).Wait();
        }

        private void TenantSuccess(TenantQuery result)
        {
            // Prefers the mobile logo and falls back to the main logo when the mobile one is null
            // or whitespace.
            LogoUrl = !result.Tenant.MobileLogo.IsNullOrWhitespace() ? result.Tenant.MobileLogo : result.Tenant.Logo;
            LogoSubscription.OnNext(LogoUrl);
        }
    }
}
