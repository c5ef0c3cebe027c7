/*
 * Describes a stored procedure and its named parameters, and maps the returned record stream into
 * events.
 */
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IStoredProcToEvents<TEvent>
    {
        string StoredProcedure { get; }
        KeyValuePair<string, object>[] StoredProcParams { get; }
        IEnumerable<TEvent> ToEvents(IDataRecordStream dt);
    }
}
