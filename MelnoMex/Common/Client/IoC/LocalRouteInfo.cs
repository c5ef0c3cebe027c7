using MelnoMex.Interfaces.Client.Commands;

namespace MelnoMex.Common.Client.IoC
{
    /// <summary>
    /// The route of commands handled inside this app (as opposed to a remote service).
    /// </summary>
    public class LocalRouteInfo : IRouteProvider
    {
        public string Route { get { return "local"; } }
    }
}
