namespace MelnoMex.BelvoVio.Client.App
{
    /// <summary>
    /// Operations a command or query can demand through RvPermissionAttribute.
    /// </summary>
    public enum RvOpPermission
    {
        TenantAdmin
    }
}
