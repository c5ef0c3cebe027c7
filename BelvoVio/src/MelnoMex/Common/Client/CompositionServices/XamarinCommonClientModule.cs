using Autofac;
using BelvoVio;
using BelvoVio.Features.Composition;
using Xamarin.Forms;

namespace MelnoMex.Common.Client.CompositionServices
{
    /// <summary>
    /// What every Xamarin client registers: the running app itself, and the bridge that turns
    /// the app's lifecycle (resume, background) into published events.
    /// </summary>
    public class XamarinCommonClientModule : Module
    {
        private readonly IFormsApp _app;

        public XamarinCommonClientModule(IFormsApp app)
        {
            _app = app;
        }

        protected override void Load(ContainerBuilder cb)
        {
            var registration = cb.RegisterInstance(_app).As<IFormsApp>().ExternallyOwned();
            if (_app is Application) registration.As<Application>();

            cb.RegisterType<EventPublishingOsBridge>().AsImplementedInterfaces().SingleInstance();

            base.Load(cb);
        }
    }
}
