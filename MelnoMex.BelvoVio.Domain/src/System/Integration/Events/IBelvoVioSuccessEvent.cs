namespace MelnoMex.BelvoVio.Domain.System.Integration.Events
{
    /// <summary>
    /// The practice system wrote the row.
    /// </summary>
    public interface IBelvoVioSuccessEvent : IBelvoVioEvent
    {
    }
}
