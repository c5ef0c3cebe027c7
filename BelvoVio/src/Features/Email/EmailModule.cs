/*
 * Registers the email orchestrator as one shared instance under every interface it implements.
 */
using Autofac;

namespace BelvoVio.Features.Email
{
    public class EmailModule : Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            cb.RegisterType<EmailOrchestrator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            base.Load(cb);
        }
    }
}
