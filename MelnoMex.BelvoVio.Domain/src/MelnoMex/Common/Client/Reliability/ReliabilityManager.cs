using System;
using System.Net.Http;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MelnoMex.Core.Interfaces.Reliability;
using MelnoMex.Interfaces.Client.IoC;
using MelnoMex.BelvoVio.Domain.Client.Services;

namespace MelnoMex.Common.Client.Reliability
{
    /// <summary>
    /// Retries HTTP calls that get no response, every RetryDelay, for as long as it takes; each
    /// failure is reported to the app as a warning. With the configuration's
    /// EnableReliabilitySystem off, a call is made once and its failure passed on. Kept in this
    /// part because it reads the part's IBelvoVioConfiguration.
    /// </summary>
    public class ReliabilityManager : IReliabilityManager
    {
        public static TimeSpan RetryDelay = TimeSpan.FromSeconds(5);

        private readonly IApplicationContainer _reporter;
        private bool _enabled = true;

        public ReliabilityManager(IBelvoVioConfiguration configuration, IApplicationContainer reporter = null)
            : this(Observable.Return(configuration), reporter)
        {
        }

        public ReliabilityManager(IObservable<IBelvoVioConfiguration> configuration, IApplicationContainer reporter)
        {
            _reporter = reporter;
            if (configuration != null) configuration.Subscribe(cfg => _enabled = cfg.EnableReliabilitySystem);
        }

        public IObservable<HttpResponseMessage> CallOverHttpForever(Func<Task<HttpResponseMessage>> call, IScheduler scheduler = null)
        {
            var once = Observable.FromAsync(call);
            if (!_enabled) return once;

            return once.Catch<HttpResponseMessage, Exception>(error =>
            {
                if (_reporter != null) _reporter.OnWarning("Call failed, trying again: {0}", error.Message);
                return Observable.Throw<HttpResponseMessage>(error);
            })
            .RetryWhen(errors => errors.SelectMany(_ => Observable.Timer(RetryDelay, scheduler ?? Scheduler.Default)));
        }
    }
}
