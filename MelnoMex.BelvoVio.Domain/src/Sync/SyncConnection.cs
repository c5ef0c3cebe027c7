/*
 * Sync connection lifecycle states, numbered 0 to 3.
 */
namespace MelnoMex.BelvoVio.Domain.Sync
{
    public enum SyncConnection
	{
		Connecting,
		Connected,
		Reconnecting,
		Disconnected
	}
}
