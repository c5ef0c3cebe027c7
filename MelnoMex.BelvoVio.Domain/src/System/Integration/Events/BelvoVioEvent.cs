namespace MelnoMex.BelvoVio.Domain.System.Integration.Events
{
    /// <summary>
    /// Base of the practice system's answers about a row it was asked to write: which table
    /// (RvTable) and which row (RvId).
    /// </summary>
    public abstract class BelvoVioEvent : IBelvoVioEvent
    {
        public long RvId { get; set; }

        public string RvTable { get; set; }
    }
}
