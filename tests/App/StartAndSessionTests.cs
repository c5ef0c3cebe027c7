/*
 * Drives the app end to end through a Device that is opened on a phone data directory and the
 * ServerStandIn's URL. It sends text commands such as "type N text" and "tap N", where NumberOf
 * looks up the element number N by its label just before each command. Send returns the screen
 * after a command, and WaitFor blocks until a given text appears, so every change that follows a
 * server reply needs WaitFor. Devices launched one after another in a test share the phone data
 * directory, so a later launch sees the session an earlier one saved.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace BelvoVio.Tests.App
{
    // The app as a user meets it: MainActivity started on the device stand-in, talking to the
    // server stand-in, driven through the text screen's commands.
    public class StartAndSessionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from an empty directory,
        /// but all devices within one test read and write this same one.
        /// </summary>
        private readonly string _phoneData = Directory.CreateTempSubdirectory("belvovio-device").FullName;
        /// <summary>
        /// Left writable because the last test replaces the server part-way through.
        /// </summary>
        private ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);

        public void Dispose()
        {
            _server.Dispose();
        }

        private Device Launch()
        {
            return new Device(_phoneData, _server.Url);
        }

        /// <summary>
        /// Types the firm, user and password into their fields and taps Register without waiting,
        /// so callers follow it with WaitFor on the page they expect.
        /// </summary>
        private static void LogIn(Device device, string user, string password)
        {
            device.Send($"type {device.NumberOf("firm ID:")} acme");
            device.Send($"type {device.NumberOf("user ID:")} {user}");
            device.Send($"type {device.NumberOf("password:")} {password}");
            device.Send($"tap {device.NumberOf("[ Register ]")}");
        }

        [Fact]
        public void Logging_in_as_staff_opens_the_home_page()
        {
            using (var device = Launch())
            {
                Assert.Contains("Enter your firm ID", device.Screen);

                LogIn(device, "anne@acmelegal.example", "Staff#2024");
                var screen = device.WaitFor("Show Timesheet");

                Assert.Contains("Show Timesheet", screen);
                Assert.DoesNotContain("Enter your password", screen);
            }
        }

        [Fact]
        public void The_home_page_shows_the_tenants_buttons_and_this_weeks_hours_from_the_server()
        {
            using (var device = Launch())
            {
                LogIn(device, "anne@acmelegal.example", "Staff#2024");
                // Waits on the hours rather than on the page, because the week strip's times
                // arrive from the server after the buttons show; 78 minutes are shown as 1:18.
                var screen = device.WaitFor("1:18");

                Assert.Contains("tap area Matters", screen);
                Assert.Contains("tap area Drafts | 9", screen);
                // Today's seeded timeslips come to 78 minutes.
                Assert.Contains($"{DateTime.Now:ddd} | {DateTime.Now.Day} | 1:18", screen);

                // The strip moves to the next week.
                var nextWeek = DateTime.Now.AddDays(7);
                device.Send($"tap {device.NumberOf(" > ")}");
                // The next week has no timeslips, so its matching weekday reads 0:00.
                Assert.Contains($"{nextWeek:ddd} | {nextWeek.Day} | 0:00", device.WaitFor($"{nextWeek:ddd} | {nextWeek.Day} | 0:00"));
            }
        }

        [Fact]
        public void The_login_page_refuses_an_empty_user_name_and_shows_the_refusal_of_a_wrong_password()
        {
            using (var device = Launch())
            {
                device.Send($"type {device.NumberOf("firm ID:")} acme");
                // The user field is left empty, so the screen that Send returns shows Register
                // disabled.
                var screen = device.Send($"type {device.NumberOf("password:")} Staff#2024");
                Assert.Contains("[ Register ] (disabled)", screen);

                // LogIn fills the user field as well, so Register is enabled and the wrong
                // password reaches the server, whose refusal is then shown.
                LogIn(device, "anne@acmelegal.example", "wrong");
                screen = device.WaitFor("We didn't recognise");

                Assert.Contains("We didn't recognise that email or password.", screen);
                Assert.DoesNotContain("Show Timesheet", screen);
            }
        }

        [Fact]
        public void A_user_with_a_second_factor_gets_in_with_the_code_the_server_sent()
        {
            using (var device = Launch())
            {
                LogIn(device, "admin@acmelegal.example", "Admin#2024");
                Assert.Contains("Verification Code", device.WaitFor("Verification Code"));

                // Splits each server output line on the code announcement, where only lines that
                // hold it give two parts; Last takes the most recent such line, and part 1 is the
                // code that follows.
                var code = _server.Output.Select(l => l.Split("one-time code for admin@acmelegal.example: ")).Last(p => p.Length == 2)[1];
                device.Send($"type {device.NumberOf("Verification Code")} {code}");
                device.Send($"tap {device.NumberOf("[ Submit ]")}");

                Assert.Contains("Show Timesheet", device.WaitFor("Show Timesheet"));

                // With no drafts, the tenant's Drafts button (no activity settings) opens a new timeslip.
                Assert.Contains("New Timeslip", device.Send($"tap {device.NumberOf("Drafts")}"));
            }
        }

        [Fact]
        public void A_saved_session_opens_the_home_page_at_the_next_start()
        {
            // The first device is disposed before the second launches, so the second can reach the
            // home page only through the session saved in the shared phone data.
            using (var device = Launch())
            {
                LogIn(device, "anne@acmelegal.example", "Staff#2024");
                device.WaitFor("Show Timesheet");
            }

            using (var device = Launch())
            {
                Assert.Contains("Show Timesheet", device.WaitFor("Show Timesheet"));
            }
        }

        [Fact]
        public void Logging_out_returns_to_the_login_page_and_forgets_the_session()
        {
            using (var device = Launch())
            {
                LogIn(device, "anne@acmelegal.example", "Staff#2024");
                device.WaitFor("Show Timesheet");
                // The button with an empty label opens the menu that holds Logout.
                device.Send($"tap {device.NumberOf("[  ]")}");

                Assert.Contains("Enter your password", device.Send($"tap {device.NumberOf("Logout")}"));
            }

            using (var device = Launch())
            {
                // A fresh launch on the same phone data lands on the login page, which shows that
                // logging out removed the saved session.
                Assert.Contains("Enter your password", device.WaitFor("Enter your password"));
            }
        }

        [Fact]
        public void A_session_the_server_no_longer_knows_ends_on_the_login_page()
        {
            using (var device = Launch())
            {
                LogIn(device, "anne@acmelegal.example", "Staff#2024");
                device.WaitFor("Show Timesheet");
                // The server starts again on the same port with none of its tokens.
                _server.Dispose();
                // The port is read from the old server's URL after disposal, so the URL the device
                // already holds reaches the new server.
                _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName, new Uri(_server.Url).Port);

                // Moving the week asks the server for hours, which fails on the unknown token and
                // returns the app to login with the server's message.
                device.Send($"tap {device.NumberOf(" > ")}");
                var screen = device.WaitFor("Enter your password");

                Assert.Contains("The refresh token is unknown or expired.", screen);
                Assert.Contains("Enter your password", screen);
            }
        }
    }
}
