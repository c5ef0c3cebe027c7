/*
 * Generators for timeslip create, update, remove and submit events, plus recently logged
 * narratives, each produced from stored procedure output.
 */
using MelnoMex.BelvoVio.Domain.Client.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsTimesheetIntegration
    {
        IStoredProcToEvents<TimeslipCreated> TimeslipCreatedGenerator { get; }
        IStoredProcToEvents<TimeslipUpdated> TimeslipUpdatedGenerator { get; }
        IStoredProcToEvents<TimeslipRemoved> TimeslipRemovedGenerator { get; }
        IStoredProcToEvents<RecentNarrativeLogged> RecentNarrativeLoggedGenerator { get; }
        IStoredProcToEvents<TimeslipSubmitted> TimeslipSubmittedGenerator { get; }
    }
}
