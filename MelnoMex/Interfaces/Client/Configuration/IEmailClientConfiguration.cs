namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// The mail server the app sends through.
    /// </summary>
    public interface IEmailClientConfiguration
    {
        string EmailHost { get; }
        int EmailPort { get; }
        string EmailUsername { get; }
        string EmailPassword { get; }
    }
}
