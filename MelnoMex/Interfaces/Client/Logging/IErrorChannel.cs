namespace MelnoMex.Interfaces.Client.Logging
{
    /// <summary>
    /// A destination for error reports (the screen, the support service, the debug log).
    /// </summary>
    public interface IErrorChannel
    {
        void Send(ErrorReport report);
    }
}
