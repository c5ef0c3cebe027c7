namespace MelnoMex.Interfaces.Client.Commands
{
    /// <summary>
    /// Knows where a service's commands are sent; handed to a ReportStatusService with its
    /// command factory.
    /// </summary>
    public interface IRouteProvider
    {
    }
}
