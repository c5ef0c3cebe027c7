using Autofac;
using MelnoMex.Interfaces.Client.Logging;

namespace MelnoMex.Interfaces.Client.IoC
{
    /// <summary>
    /// A service that does its work once the container it lives in has been built.
    /// </summary>
    public interface IContainerPostBuildService
    {
        void Run(IReportStatus logger, IContainer container);
    }
}
