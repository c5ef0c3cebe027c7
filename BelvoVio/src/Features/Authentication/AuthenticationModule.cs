/*
 * Autofac module that registers the authentication types on a container builder, mixing shared
 * services with short-lived page objects.
 */
using System.Reactive.Linq;
using Autofac;
using Newtonsoft.Json;
using MelnoMex;

namespace BelvoVio.Features.Authentication
{
  public class AuthenticationModule : Module
  {
    protected override void Load(ContainerBuilder cb)
    {
      cb.RegisterType<UserAppOrchestrator>().AsImplementedInterfaces().SingleInstance();
      cb.RegisterType<EmailOrchestrator>().AsImplementedInterfaces().SingleInstance();
      // InstancePerDependency builds a new model and page on every resolve, so no login state is
      // kept between resolves.
      cb.RegisterType<LoginPageModel>().AsSelf().InstancePerDependency();
      cb.RegisterType<LoginPage>().AsSelf().InstancePerDependency();
      base.Load(cb);
    }
  }
}
