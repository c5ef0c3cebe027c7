using System;
using System.IO;
using Android.Emulation;
using BelvoVio.Features.Branding;
using BelvoVio.Features.Branding.BelvoVio.Connect;
using MelnoMex.Common.Client.Reactive;
using Xunit;

namespace BelvoVio.Tests.App
{
    // The Connect pages belong to the Connect edition, which the app's brand (the Mobile edition)
    // does not load: these tests start the app in this process with the Connect branding module,
    // as a Connect build's AppBrand would, and walk it as the seeded client, against the server
    // stand-in.
    public class ConnectTests : IDisposable, IClassFixture<ConnectTests.Server>
    {
        // One server for the class: the app keeps the server it first talked to for the process.
        public class Server : IDisposable
        {
            public readonly ServerStandIn StandIn = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);

            public void Dispose()
            {
                StandIn.Dispose();
            }
        }

        // What the app sets for the whole process as it starts, put back for the other tests.
        private readonly Autofac.Core.IModule _brand = AppBrand.Module;
        private readonly System.Reactive.Concurrency.IScheduler _onReaction = RxnExtensions.OnReactionScheduler, _ui = RxnExtensions.UIScheduler, _until = RxnExtensions.UntilScheduler;
        private readonly System.Reactive.Concurrency.IScheduler _appUi = MelnoMex.BelvoVio.Domain.RxRvApp.UIScheduler, _appBackground = MelnoMex.BelvoVio.Domain.RxRvApp.BackgroundScheduler;
        private readonly BelvoVio.Features.Composition.AppType _version = AppConst.AppVersion;
        private readonly string _deviceData = Environment.GetEnvironmentVariable("ANDROID_DEVICE_DATA");
        private readonly Emulator _device;

        public ConnectTests(Server server)
        {
            Environment.SetEnvironmentVariable("ANDROID_DEVICE_DATA", Directory.CreateTempSubdirectory("belvovio-device").FullName);
            BelvoVio.AppHost.Instance.ServerUrl = server.StandIn.Url;
            AppBrand.Module = new BelvoVioConnectBrandingModule();
            _device = Emulator.Launch(typeof(BelvoVio.Droid.MainActivity).Assembly);
        }

        public void Dispose()
        {
            _device.Quit();
            Phone.Reset();
            AppBrand.Module = _brand;
            RxnExtensions.OnReactionScheduler = _onReaction;
            RxnExtensions.UIScheduler = _ui;
            RxnExtensions.UntilScheduler = _until;
            MelnoMex.BelvoVio.Domain.RxRvApp.UIScheduler = _appUi;
            MelnoMex.BelvoVio.Domain.RxRvApp.BackgroundScheduler = _appBackground;
            AppConst.AppVersion = _version;
            Environment.SetEnvironmentVariable("ANDROID_DEVICE_DATA", _deviceData);
        }

        private string Tap(string text)
        {
            return _device.Send($"tap {_device.NumberOf(text)}");
        }

        // Logs in as the client, who must first change the password, and leaves that page.
        private string LogIn()
        {
            _device.Send($"type {_device.NumberOf("firm ID:")} acme");
            _device.Send($"type {_device.NumberOf("user ID:")} anna.smith@mail.example");
            _device.Send($"type {_device.NumberOf("password:")} Client#2024");
            Tap("[ Register ]");
            var screen = _device.Send("wait 2");
            Assert.Contains("Change Password", screen);
            return _device.Send("back");
        }

        private string OpenMatter()
        {
            LogIn();
            Tap("Proceed to Matters");
            _device.Send("wait 2");
            Tap("Smith - Share sale");
            return _device.Send("wait 2");
        }

        [Fact]
        public void A_client_is_welcomed_with_the_firms_text_and_proceeds_to_their_matters()
        {
            var screen = LogIn();
            Assert.Contains("Welcome to Acme Legal", screen);

            Tap("Proceed to Matters");
            screen = _device.Send("wait 2");

            Assert.Contains("Smith - Share sale", screen);
        }

        [Fact]
        public void A_matter_shows_the_firms_tiles_that_the_clients_security_allows()
        {
            var screen = OpenMatter();

            Assert.Contains("02421", screen);
            Assert.Contains("tap area Messages", screen);
            Assert.Contains("tap area Useful Info", screen);
            // The firm lists a Summary tile, but clients may not see a matter's financials.
            Assert.DoesNotContain("Summary", screen);
        }

        [Fact]
        public void The_firms_contact_details_info_and_links_open_from_the_matter()
        {
            OpenMatter();
            var screen = Tap("Useful Info");
            Assert.Contains("Client guide", screen);
            Assert.DoesNotContain("Legal costs guide", screen);
            _device.Send("back");
            Assert.Contains("Legal costs guide", Tap("Useful Links"));
            _device.Send("back");

            Tap("[  ]");
            screen = Tap("Firm Contact Details");
            Assert.Contains("Acme Legal", screen);
            Assert.Contains("dialling +61-2-9000-1000", Tap("Call"));
        }

        [Fact]
        public void A_tile_the_client_hides_and_saves_leaves_the_matters_home()
        {
            OpenMatter();
            Tap("[  ]");
            Tap("Personalise Home Page");
            Tap("tap area Hide");
            Tap("tap area Documents");
            Assert.Contains("Layout Saved", _device.Send("tap 1"));

            _device.Send("back");
            _device.Send("back");
            var screen = _device.Send("back");

            Assert.Contains("tap area Messages", screen);
            Assert.DoesNotContain("Documents", screen);
        }
    }
}
