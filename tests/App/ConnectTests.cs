/*
 * Drives the client edition of the app through login, the welcome page, a matter's tiles, its info
 * and contact pages, home-page personalisation and a notification launch. Each test gets its own
 * server process with a temporary data folder. The device process is created by LogIn, and
 * OpenMatter builds on LogIn, so most tests start from the same seeded client on the same seeded
 * matter. Results are read from the screen text the device prints after each command. Replies are
 * also checked against the mutation lines the server prints. Dispose stops the device first and
 * then the server.
 */
using System;
using System.IO;
using Xunit;

namespace BelvoVio.Tests.App
{
    // The Connect edition, started as the README says (--edition Connect) on the device stand-in in a
    // process of its own, walked as the seeded client against the server stand-in.
    public class ConnectTests : IDisposable
    {
        private readonly ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);
        private readonly string _data = Directory.CreateTempSubdirectory("belvovio-device").FullName;
        /// <summary>
        /// Null until LogIn creates it, which is why Dispose uses ?. on it; the notification test
        /// replaces it with a second device on the same data folder.
        /// </summary>
        private Device _device;

        public void Dispose()
        {
            _device?.Dispose();
            _server.Dispose();
        }

        /// <summary>
        /// Looks up the numbered control whose text holds the given text, taps it, and returns the
        /// screen printed after the tap.
        /// </summary>
        private string Tap(string text)
        {
            return _device.Send($"tap {_device.NumberOf(text)}");
        }

        // Starts the edition and logs in as the client, who must first change the password, and leaves
        // that page.
        private string LogIn()
        {
            // Device state is kept in _data, so a later Device made on the same folder still holds
            // this login.
            _device = new Device(_data, _server.Url, "--edition", "Connect");
            _device.Send($"type {_device.NumberOf("firm ID:")} acme");
            _device.Send($"type {_device.NumberOf("user ID:")} anna.smith@mail.example");
            _device.Send($"type {_device.NumberOf("password:")} Client#2024");
            Tap("[ Register ]");
            // The seeded client must change the password before anything else; going back from
            // that page leads on to the welcome page.
            Assert.Contains("Change Password", _device.WaitFor("Change Password"));
            return _device.Send("back");
        }

        private string OpenMatter()
        {
            LogIn();
            _device.WaitFor("Proceed to Matters");
            Tap("Proceed to Matters");
            _device.WaitFor("Smith - Share sale");
            Tap("Smith - Share sale");
            // Waiting for the Messages tile area means the returned screen is the loaded matter
            // home, which the tile tests inspect directly.
            return _device.WaitFor("tap area Messages");
        }

        [Fact]
        public void A_client_is_welcomed_with_the_firms_text_and_proceeds_to_their_matters()
        {
            LogIn();
            Assert.Contains("Welcome to Acme Legal", _device.WaitFor("Welcome to"));

            Tap("Proceed to Matters");
            var screen = _device.WaitFor("Smith - Share sale");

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

            // The empty-labelled button opens the settings menu, where the firm's contact details
            // are listed.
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

            // Three backs leave the layout pages and the menu, so the last screen is the matter
            // home with its saved tiles.
            _device.Send("back");
            _device.Send("back");
            var screen = _device.Send("back");

            Assert.Contains("tap area Messages", screen);
            Assert.DoesNotContain("Documents", screen);
        }

        // A notification's tap launches the app with the matter in its extras: the client, logged in
        // before, lands on that matter's messages and answers there.
        [Fact]
        public void A_message_notification_opens_the_matters_messages_where_the_client_replies()
        {
            LogIn();
            _device.WaitFor("Welcome to");
            // Disposing ends the first app process; the login stays in _data, so the relaunch
            // below is not asked to log in again.
            _device.Dispose();
            // The extras carry what a notification tap would: an integer matterId of 21 and a
            // string type of Message, which open that matter's messages directly.
            _device = new Device(_data, _server.Url, "--edition", "Connect", "--ei", "matterId", "21", "--es", "type", "Message");
            var screen = _device.WaitFor("Next step: Settlement.");
            Assert.Contains("<- Messages", screen);

            _device.Send($"type {_device.NumberOf("New message:")} Is settlement still on Friday?");
            screen = Tap("[ Send ]");

            Assert.Contains("Anna Smith", screen);
            // The server prints a line per mutation; this polls for up to about thirty seconds for
            // the reply's createPendingComment under the client's user.
            Assert.Contains(_server.WaitFor(_device, "mutation createPendingComment user=anna.smith@mail.example"), l => l.Contains("mutation createPendingComment user=anna.smith@mail.example"));
        }
    }
}
