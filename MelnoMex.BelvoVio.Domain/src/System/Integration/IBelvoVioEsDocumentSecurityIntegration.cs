namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    /// <summary>
    /// Marks an integration that supplies document security rules.
    /// </summary>
    public interface IBelvoVioEsDocumentSecurityIntegration
    {
    }
}
