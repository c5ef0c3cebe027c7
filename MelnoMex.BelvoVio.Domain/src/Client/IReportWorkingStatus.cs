/*
 * A working flag exposed as a subject, so callers can both observe it and push to it.
 */
using System.Reactive.Subjects;

namespace MelnoMex.BelvoVio.Domain.Client
{
    public interface IReportWorkingStatus
    {
        ISubject<bool> IsWorking { get; }
    }
}
