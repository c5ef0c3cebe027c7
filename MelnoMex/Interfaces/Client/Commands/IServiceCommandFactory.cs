namespace MelnoMex.Interfaces.Client.Commands
{
    /// <summary>
    /// Makes the service commands a ReportStatusService sends along its routes.
    /// </summary>
    public interface IServiceCommandFactory
    {
    }
}
