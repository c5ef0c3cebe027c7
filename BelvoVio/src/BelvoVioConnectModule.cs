/*
 * Autofac module that sets the app-wide reaction schedulers, sends unobserved task exceptions to
 * the status log, and registers AppController plus the feature modules. Because Load writes static
 * state and adds an event handler, its effects are global rather than scoped to the container
 * being built.
 */
using System;
using Autofac;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Threading.Tasks;

using MelnoMex.Common.Client.Events;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Common.Client.Extensions.System;


using MelnoMex.Core;
using MelnoMex.BelvoVio.Domain;

using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.Authentication;
using BelvoVio.Features.Email;
using BelvoVio.Features.Matters;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Settings;
using BelvoVio.Features.Timesheet;
using BelvoVio.GraphQL.App;
using System.Reactive.Concurrency;

namespace BelvoVio
{
    public class BelvoVioConnectModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder cb)
        {
            // Reactions run on the background scheduler, UI work runs on the UI scheduler, and
            // Until runs immediately on the calling thread.
            RxnExtensions.OnReactionScheduler = RxRvApp.BackgroundScheduler;
            RxnExtensions.UIScheduler = RxRvApp.UIScheduler;
            RxnExtensions.UntilScheduler = Scheduler.Immediate;

            TaskScheduler.UnobservedTaskException += (sender, args) =>
            {
                ReportsStatusLogging.Log.OnError(args.Exception);
                // Marking the exception observed after logging keeps the runtime from escalating
                // it.
                args.SetObserved();
            };


            // One AppController is shared across the whole container.
            cb.RegisterType<AppController>().SingleInstance();

            cb.RegisterModule<AuthenticationModule>();
            cb.RegisterModule<TimesheetModule>();
            cb.RegisterModule<SettingsModule>();
            cb.RegisterModule<PhoneNavigationModule>();
            cb.RegisterModule<MatterModule>();
            cb.RegisterModule<AlertModule>();
            cb.RegisterModule<EmailModule>();

            base.Load(cb);
        }
    }
}
