/*
 * Registers the Android implementations the shared app code resolves from Autofac, mostly as
 * singletons exposed through their interfaces. As side effects of Load, it sets the domain layer's
 * static UI and background schedulers and the app's version-check instance; these are plain
 * statics and not container registrations. The dialog service and ActivityContext come in from
 * BaseActivity and are registered as existing instances. AdbLogger copies the container's log
 * stream to the Android log.
 */
using System;
using BelvoVio.Droid;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Android.Content;
using Autofac;
using Acr.UserDialogs;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Logging;
using MelnoMex.Interfaces.Client.IoC;
using BelvoVio.Droid.Services;
using Belvovio.Droid.Common.Services;
using BelvoVio;
using BelvoVio.Droid.Controls.Notifications;
using Plugin.LatestVersion;

namespace BelvoVio.Droid
{    
    public class DroidPlatformModule : Autofac.Module
    {
        private readonly IUserDialogs _userDialogs;
        readonly IActivityContext _context;


        public DroidPlatformModule(IUserDialogs userDialogs, IActivityContext context)
        {
            _userDialogs = userDialogs;
            _context = context;

        }

        protected override void Load(ContainerBuilder cb)
        {
            // UI work is posted to the main looper through HandlerScheduler, and background work
            // goes to the task pool.
            MelnoMex.BelvoVio.Domain.RxRvApp.UIScheduler = HandlerScheduler.MainThreadScheduler;
            MelnoMex.BelvoVio.Domain.RxRvApp.BackgroundScheduler = RrSchedulers.TaskPool;

            cb.RegisterType<DroidSystemInfo>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<DroidDevice>().AsImplementedInterfaces().SingleInstance();

            cb.RegisterAndActivate<AdbLogger>().SingleInstance();

            // ExternallyOwned keeps Autofac from disposing these instances with the container,
            // because BaseActivity created them and holds them.
            cb.Register(_ => _userDialogs).As<IUserDialogs>().SingleInstance().ExternallyOwned();
            cb.Register(_ => _context).As<IActivityContext>().SingleInstance().ExternallyOwned();

            cb.RegisterType<EmailComposer>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<PhoneDialler>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<ExternalApps>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<MyFirebaseIIDService>().AsImplementedInterfaces().SingleInstance();
            cb.RegisterType<NotificationService>().AsImplementedInterfaces().SingleInstance();

            // Stored in AppConst at load time, so other code reads it from there rather than from
            // the container.
            AppConst.Version = CrossLatestVersion.Current;

            base.Load(cb);
        }
    }

    /// <summary>
    /// Maps Info to Info and Verbose to Verbose. Every other level, Error included, goes to Warn,
    /// all under the "BelvoVio" tag. Errors raised by the log stream itself go to Log.Error.
    /// </summary>
    public class AdbLogger
    {
        /// <summary>
        /// All the work happens here: SubscribeAll receives a per-entry writer and an error
        /// handler, and its return value is not kept.
        /// </summary>
        public AdbLogger(IApplicationContainer container)
        {
            container.SubscribeAll(i => Android.Util.Log.WriteLine(i.Level == MelnoMex.Core.Interfaces.Logging.LogLevel.Info ? Android.Util.LogPriority.Info : i.Level == MelnoMex.Core.Interfaces.Logging.LogLevel.Verbose ? Android.Util.LogPriority.Verbose : Android.Util.LogPriority.Warn, "BelvoVio", i.ToString()), e => Android.Util.Log.Error("BelvoVio", e.ToString()));
        }

    }
}
