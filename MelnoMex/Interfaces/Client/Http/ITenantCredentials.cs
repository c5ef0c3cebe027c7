namespace MelnoMex.Interfaces.Client.Http
{
    /// <summary>
    /// The tenant (firm) the app is currently working for.
    /// </summary>
    public interface ITenantCredentials
    {
        string Tenant { get; set; }
    }
}
