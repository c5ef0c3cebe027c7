using System;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// How the client calls its services: how long an operation may take, how failures are
    /// retried, and how often it tells support it is alive.
    /// </summary>
    public interface IBelvoVioConfiguration
    {
        int OperationTimeoutInMinutes { get; }

        int RetryCount { get; }

        bool EnableReliabilitySystem { get; }

        bool EnableSupportHeartbeat { get; }

        TimeSpan SupportServicesHeartbeat { get; }
    }
}
