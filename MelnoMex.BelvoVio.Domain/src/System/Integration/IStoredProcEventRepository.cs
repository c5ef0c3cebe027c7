/*
 * Declares a repository that reads tenant events between two change-tracking versions, using a
 * generator that names a stored procedure and converts its records.
 */
using System.Collections.Generic;
using MelnoMex.BelvoVio.Domain.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IStoredProcEventRepository
    {
        IEnumerable<T> GetEvents<T>(string tenant, string lastChangeTrackingVersion, string currentChangeTrackingVersion, IStoredProcToEvents<T> generator)
            where T : ITenantDomainEvent;
    }
}
