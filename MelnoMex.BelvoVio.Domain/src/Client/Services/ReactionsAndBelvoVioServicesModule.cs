using Autofac;
using MelnoMex.Common.Client.Reactions;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// The reactions framework the client's services run on.
    /// </summary>
    public class ReactionsAndBelvoVioServicesModule : Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            cb.RegisterModule(new ReactionsModule());
            base.Load(cb);
        }
    }
}
