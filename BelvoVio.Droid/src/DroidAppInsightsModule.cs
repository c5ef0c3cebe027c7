/*
 * Autofac module that registers one AppStatusCrashLogger, exposed as all its interfaces, including
 * IContainerPostBuildService. The logger does its work in its constructor, which adds a handler to
 * AndroidEnvironment.UnhandledExceptionRaiser when the container first creates it. That handler
 * writes each unhandled managed exception to the console and sends it at Error level through
 * ReporterErrorLogger under the reporter name "BelvoVioCrashDetector".
 */
using System;
using Autofac;
using Autofac.Core;
using Android.App;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.IoC;
using MelnoMex.Interfaces.Client.Logging;

namespace BelvoVio.Droid
{
    
    public class DroidAppInsightsModule : Autofac.Module
    {
        private readonly Activity _activity;

        public DroidAppInsightsModule(Activity activity)
        {
            _activity = activity;
        }
        
        protected override void Load(ContainerBuilder cb)
        {
            // SingleInstance keeps this to one logger per container, so the unhandled-exception
            // handler is added once per container rather than once per resolve.
            cb.Register(c =>
                {
                    var context = c.Resolve<IComponentContext>();
                    return new AppStatusCrashLogger(_activity, context.Resolve<ReporterErrorLogger>());
                })
                .AsImplementedInterfaces()
                .SingleInstance();
            
            base.Load(cb);
        }
    }

    public class AppStatusCrashLogger : IContainerPostBuildService
    {
        private readonly ReporterErrorLogger _errorLogger;

        public AppStatusCrashLogger(Activity activity, ReporterErrorLogger errorLogger)
        {
            _errorLogger = errorLogger;
            // The handler is not removed anywhere in this class, so it stays attached for as long
            // as the process raises through AndroidEnvironment.
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += UncaughtCSharpException;
        }

        public void UncaughtCSharpException(object sender, Android.Runtime.RaiseThrowableEventArgs e)
        {
            Console.WriteLine("UNCAUGHT C# EXCEPTION: {0}", e.Exception);

            _errorLogger.LogError(new LogMessage<Exception>
            {
                Reporter = "BelvoVioCrashDetector",
                Message = e.Exception,
                Level = MelnoMex.Core.Interfaces.Logging.LogLevel.Error,
            });
        }

        public void Run(MelnoMex.Interfaces.Client.Logging.IReportStatus logger, IContainer container)
        {
        }
    }
}
