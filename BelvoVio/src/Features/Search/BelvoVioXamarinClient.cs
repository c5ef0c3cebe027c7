using System.Diagnostics;
using Autofac.Core;
using MelnoMex.BelvoVio.Domain.Client.Services;

namespace BelvoVio.Features.Search
{
    /// <summary>
    /// Builds the app's container: the client's core modules first, then the app's own.
    /// </summary>
    public static class BelvoVioXamarinClient
    {
        public static BelvoVioClientContainer Create(params IModule[] modules)
        {
            var manager = new BelvoVioClientApplicationManager(info => Debug.WriteLine(info), error => Debug.WriteLine(error), null, modules);
            return manager.Start();
        }
    }
}
