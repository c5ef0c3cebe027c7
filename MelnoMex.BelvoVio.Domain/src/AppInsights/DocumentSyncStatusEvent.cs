/*
 * Holds document sync progress for one system: item counts to sync and already synced, bytes
 * pending, transfer rate and source total.
 */
namespace MelnoMex.BelvoVio.Domain.AppInsights
{
    public class DocumentSyncStatusEvent : TenantSystemDomainEvent
    {
        public long TransferBytesPerSecond { get; set; }

        public long ToSync { get; set; }

        public long Synced { get; set; }

        public long ToSyncInBytes { get; set; }

        public long SourceTotal { get; set; }
    }
}
