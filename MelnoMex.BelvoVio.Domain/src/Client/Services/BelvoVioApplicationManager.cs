using System;
using System.Linq;
using Autofac.Core;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// Builds an application: its own modules (Setup) then the ones it was given go into a
    /// container (GetContainer); once built (Built) the ready action runs. Errors reported
    /// anywhere in the app reach the errors action while it runs.
    /// </summary>
    public abstract class BelvoVioApplicationManager<T> : IDisposable
    {
        private readonly Action<LogMessage<string>> _information;
        private readonly Action<LogMessage<Exception>> _errors;
        private readonly Action<object> _ready;
        private readonly IModule[] _modules;
        private IDisposable _errorSubscription;

        protected BelvoVioApplicationManager(Action<LogMessage<string>> information, Action<LogMessage<Exception>> errors, Action<object> ready = null, params IModule[] modules)
        {
            _information = information;
            _errors = errors;
            _ready = ready;
            _modules = modules ?? new IModule[0];
        }

        public T Container { get; private set; }

        public abstract T GetContainer(IModule[] modules);

        public abstract void Built();

        public abstract IModule[] Setup();

        public T Start()
        {
            if (_errors != null) _errorSubscription = ReportsStatusLogging.Errors.Subscribe(_errors);
            if (_information != null) _information(new LogMessage<string> { Message = "Starting {0}".FormatWith(GetType().Name), Reporter = GetType().Name });

            Container = GetContainer(Setup().Concat(_modules).ToArray());
            Built();

            if (_ready != null) _ready(this);
            return Container;
        }

        public void Dispose()
        {
            if (_errorSubscription != null) _errorSubscription.Dispose();
        }
    }
}
