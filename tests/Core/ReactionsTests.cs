using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Autofac;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Authentication;
using BelvoVio.Features.Branding;
using BelvoVio.Features.Email;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Settings;
using BelvoVio.Services;
using MelnoMex.BelvoVio.Domain.Client.Services;
using MelnoMex.Common.Client.Events;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Interfaces.Client.Logging;
using Xamarin.Forms;
using Xunit;

namespace BelvoVio.Tests.Core
{
    // Page models, orchestrators and the error channel joined through the event manager, in a
    // container made the way the app's modules make it. Dialogs land on the device stand-in's
    // UserDialogs.Shown, which other tests share, so each test looks only for its own text.
    [Collection("UserDialogs")]
    public class ReactionsTests
    {
        [Fact]
        public void Logging_in_without_a_tenant_publishes_the_error_the_alert_orchestrator_shows()
        {
            using (var app = Build())
            {
                var login = app.Resolve<LoginPageModel>();
                using (login.Show())
                {
                    login.UserName = "ann";
                    login.Password = "secret";
                    login.LoginCommand.Execute(null);
                }

                var alert = UserDialogs.Shown.Single(d => d.Message == "Must enter a Tenant");
                Assert.Equal(DialogKind.Alert, alert.Kind);
                Assert.False(login.IsLoggingIn);
                alert.Dispose();
            }
        }

        [Fact]
        public void A_failing_reaction_reaches_the_error_channel_which_publishes_it_as_an_AppError()
        {
            using (var app = Build())
            {
                var appErrors = new List<AppError>();
                app.Resolve<IEventManager<IEvent>>().CreateSubscription<AppError>().Subscribe(appErrors.Add);

                app.Resolve<IEventManager<IEvent>>().Publish(new ComposeEmail(new[] { "ann@firm.example" }, "Timesheet", "Hello"));

                Assert.Contains(appErrors, e => e.Content.Contains("No email app on this phone"));
            }
        }

        private static IContainer Build()
        {
            // The device stand-in's start-up, which the settings and pages need.
            Forms.Init(Forms.Context, null); // keeps the context an app started earlier in this run still reads
            // Reactions run on the test's thread (other tests leave the app's background scheduler set).
            MelnoMex.Common.Client.Reactive.RxnExtensions.OnReactionScheduler = System.Reactive.Concurrency.Scheduler.Immediate;

            var cb = new ContainerBuilder();
            // As the client's core dependencies register it: one event manager for the app.
            cb.RegisterType<EventManager<IEvent>>().AsSelf().AsImplementedInterfaces().SingleInstance();
            cb.RegisterModule<ReactionsModule>();
            cb.RegisterType<ToastErrorChannel>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<ReporterErrorLogger>().AsSelf().SingleInstance().AutoActivate();
            cb.RegisterModule<AlertModule>();
            cb.RegisterModule<EmailModule>();
            // What the phone supplies.
            cb.RegisterInstance(UserDialogs.Instance).As<IUserDialogs>();
            cb.RegisterType<NoEmailApp>().As<IEmailComposer>();
            cb.RegisterInstance(new AppController(new ConfigurationProvider()));
            cb.Register(c => new LoginPageModel(c.Resolve<AppController>(), new Brand(), null, new DefaultAppSystemInfo(null), null, null));
            return cb.Build();
        }

        private class Brand : IAppBrand
        {
            public ImageSource Logo => null;
            public string AppName => "BelvoVio";
        }

        private class NoEmailApp : IEmailComposer
        {
            public void Compose(string[] to, string[] cc, string subject, string body)
            {
                throw new InvalidOperationException("No email app on this phone");
            }
        }
    }
}
