using System;
using System.Net.Http;
using System.Reactive.Concurrency;
using System.Threading.Tasks;

namespace MelnoMex.Core.Interfaces.Reliability
{
    /// <summary>
    /// Makes HTTP calls that survive a flaky network.
    /// </summary>
    public interface IReliabilityManager
    {
        /// <summary>
        /// Makes the call and, whenever it fails to get any response (no connection, time-out),
        /// makes it again after a pause until one arrives. A response with an error status is a
        /// response and is not retried.
        /// </summary>
        IObservable<HttpResponseMessage> CallOverHttpForever(Func<Task<HttpResponseMessage>> call, IScheduler scheduler = null);
    }
}
