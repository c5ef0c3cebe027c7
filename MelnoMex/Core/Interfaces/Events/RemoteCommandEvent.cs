using MelnoMex.Interfaces.Client.Commands;

namespace MelnoMex.Core.Interfaces.Events
{
    /// <summary>
    /// A command for the app itself, raised locally or sent by support.
    /// </summary>
    public class RemoteCommandEvent : IServiceCommand
    {
        public SystemCommand Action { get; set; }
    }
}
