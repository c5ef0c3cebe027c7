/*
 * Progress states of a sync run, numbered 0 to 3.
 */
namespace MelnoMex.BelvoVio.Domain.Sync
{
	public enum SyncState
	{
		Waiting,
		Syncing,
		UpToDate,
		Aborted
	}
}
