/*
 * Severities ranked from Verbose (0) up to Error (4).
 */
namespace MelnoMex.Core.Interfaces.Logging
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Warning,
        Error
    }
}
