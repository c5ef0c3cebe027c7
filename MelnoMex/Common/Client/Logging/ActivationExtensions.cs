using Autofac;
using Autofac.Builder;

namespace MelnoMex.Common.Client.Logging
{
    /// <summary>
    /// Registrations for services that work on their own (loggers, publishers): they are created
    /// as soon as the container is built.
    /// </summary>
    public static class ActivationExtensions
    {
        public static IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterAndActivate<T>(this ContainerBuilder cb)
        {
            return cb.RegisterType<T>().AutoActivate();
        }
    }
}
