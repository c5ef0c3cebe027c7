/*
 * A data record with context that can be advanced by calling Read.
 */
using MelnoMex.Interfaces.Client.Data;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IDataRecordStream : IDataRecordWithContext
    {
        bool Read();
    }
}
