using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Commands;

namespace MelnoMex.Common.Client.Services
{
    /// <summary>
    /// Base of a service that reports its status (ReportsStatus) and keeps the routes and the
    /// command factory it was built with for the commands it sends.
    /// </summary>
    public class ReportStatusService : ReportsStatus
    {
        protected IRouteProvider RouteProvider { get; }

        protected IServiceCommandFactory CommandFactory { get; }

        public ReportStatusService(IRouteProvider routeProvider, IServiceCommandFactory commandFactory)
        {
            RouteProvider = routeProvider;
            CommandFactory = commandFactory;
        }
    }
}
