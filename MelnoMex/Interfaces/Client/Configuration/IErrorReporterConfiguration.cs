namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// How errors are reported: by email, how many are kept, and when a burst counts as a flood.
    /// </summary>
    public interface IErrorReporterConfiguration
    {
        bool EnableErrorEmail { get; }
        int ErrorReportHistoryLength { get; }
        int MaxErrorsPerSecondBeforeFlood { get; }
    }
}
