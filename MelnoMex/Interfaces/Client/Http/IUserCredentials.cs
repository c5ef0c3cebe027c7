namespace MelnoMex.Interfaces.Client.Http
{
    /// <summary>
    /// Who is signing in, to which tenant, and what proves it (password, key or refresh token).
    /// </summary>
    public interface IUserCredentials
    {
        string Tenant { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string Key { get; set; }
        string RefreshToken { get; set; }
    }
}
