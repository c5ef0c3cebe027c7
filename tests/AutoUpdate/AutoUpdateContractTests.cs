/*
 * Checks how an updatable app and its host exchange log messages, restart requests and version
 * directories. The app's LogEvent and RestartEvent are wired to the host's Log and Reset, which
 * pass them on through LogWrapper and ResetWrapper. The host's VersionProvider lets the app map a
 * version to a directory under BaseDir.
 */
using System.Collections.Generic;
using System.IO;
using MelnoMex.AutoUpdate.Interface;
using Xunit;

namespace BelvoVio.Tests.AutoUpdate
{
    using AppEvents = MelnoMex.AutoUpdate.Interface.AppEvents;

    public class AutoUpdateContractTests
    {
        // A hosted app as the host loads it: it logs while starting and asks for restarts.
        private class HostedApp : UpdatableBase
        {
            public override void Start() { LogMessage("started"); }
            public override void Stop() { LogMessage("stopped"); }
        }

        [Fact]
        public void Host_hands_its_version_directory_and_hears_the_app()
        {
            var host = new AppEvents { BaseDir = "apps" };
            var app = new HostedApp();
            var logged = new List<string>();
            var restarts = new List<string>();
            app.LogEvent += host.Log;
            app.RestartEvent += host.Reset;
            host.LogWrapper += logged.Add;
            host.ResetWrapper += restarts.Add;

            app.SetDirectoryVersionProvider(host.VersionProvider);
            app.Start();
            app.Restart("1.2");

            // The directory is BaseDir joined with the version, and only the Start message is
            // logged, since Stop is never called.
            Assert.Equal(Path.Combine("apps", "1.2"), app.GetDirectoryForVersion("1.2"));
            Assert.Equal(new[] { "started" }, logged);
            Assert.Equal(new[] { "1.2" }, restarts);
        }

        [Fact]
        public void Without_provider_or_subscribers_nothing_is_raised_and_null_passes_through()
        {
            var app = new HostedApp();
            // With no provider, or after the provider is set back to null, the lookup returns
            // null.
            Assert.Null(app.GetDirectoryForVersion("1.2"));
            app.SetDirectoryVersionProvider(new AppEvents { BaseDir = "apps" }.VersionProvider);
            app.SetDirectoryVersionProvider(null);
            Assert.Null(app.GetDirectoryForVersion("1.2"));

            var host = new AppEvents();
            // Calls with nothing subscribed must complete without throwing.
            host.Reset("x");
            host.Log("x");
            app.Restart("x");

            string received = "not raised";
            app.RestartEvent += v => received = v;
            // Restart with no version raises the event with null.
            app.Restart();
            Assert.Null(received);
        }
    }
}
