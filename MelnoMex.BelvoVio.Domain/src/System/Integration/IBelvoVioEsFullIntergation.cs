namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    /// <summary>
    /// Marks an integration that supplies every kind of event a practice system can.
    /// </summary>
    public interface IBelvoVioEsFullIntergation
    {
    }
}
