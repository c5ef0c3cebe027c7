/*
 * Covers password reset and change, the settings menu, About and support, the home-page layout,
 * options that last across starts, reset to defaults, and leads, all as the seeded staff member.
 * Each test makes its devices through Launch inside using blocks. All of a test's devices share
 * one data folder, so a second Launch restarts the app on what the first one left. LogIn works on
 * both the first-time registration page and the later login page. Settings changes are checked on
 * screen and then on the server, which prints a line for each updateLocalSettings mutation the app
 * pushes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace BelvoVio.Tests.App
{
    // Password reset and change, the settings menu and its pages, support and leads, as the seeded
    // staff member meets them on the device stand-in against the server stand-in.
    public class SettingsAndLeadsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own device data
        /// folder, shared by every Launch within that test.
        /// </summary>
        private readonly string _phoneData = Directory.CreateTempSubdirectory("belvovio-device").FullName;
        private readonly ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);

        public void Dispose()
        {
            // Only the server is disposed here; each device is disposed by the using block of the
            // test that launched it.
            _server.Dispose();
        }

        private Device Launch()
        {
            return new Device(_phoneData, _server.Url);
        }

        private static string LogIn(Device device, string password = "Staff#2024")
        {
            // The firm field is typed only when NumberOf gives a positive number for it; this is
            // how the code handles a login page that asks only for user and password.
            if (device.NumberOf("firm ID:") > 0) device.Send($"type {device.NumberOf("firm ID:")} acme");
            device.Send($"type {device.NumberOf("user ID:")} anne@acmelegal.example");
            device.Send($"type {device.NumberOf("password:")} {password}");
            // Math.Max taps whichever of the Register or Login buttons the page shows, counting on
            // the missing one to give the smaller number.
            var screen = device.Send($"tap {Math.Max(device.NumberOf("[ Register ]"), device.NumberOf("[ Login ]"))}");
            // A login the server accepts shows "(loading...)" first, so the helper waits for the
            // home page; any other screen, such as an error, is returned unchanged.
            return screen.Contains("(loading...)") ? device.WaitFor("Show Timesheet") : screen;
        }

        private static string Tap(Device device, string text)
        {
            return device.Send($"tap {device.NumberOf(text)}");
        }

        // From the home page's gear to a settings menu entry.
        private static string OpenSetting(Device device, string entry)
        {
            Tap(device, "[  ]");
            return Tap(device, entry);
        }

        // Changed settings go to the server at the next of the app's ten-second ticks.
        private void WaitForSettingsPush(Device device)
        {
            // The server's WaitFor allows thirty one-second waits, enough to span at least one of
            // those ticks.
            Assert.Contains(_server.WaitFor(device, "mutation updateLocalSettings"), l => l.Contains("mutation updateLocalSettings"));
        }

        [Fact]
        public void A_forgotten_password_is_reset_by_the_server_after_the_user_confirms()
        {
            using (var device = Launch())
            {
                device.Send($"type {device.NumberOf("firm ID:")} acme");
                device.Send($"type {device.NumberOf("user ID:")} anne@acmelegal.example");
                // Reset Password? first asks for a confirmation naming the user; tap 1 confirms,
                // and the server then logs a reset mail for that user.
                Assert.Contains("Do you want to reset anne@acmelegal.example's password?", Tap(device, "Reset Password?"));

                Assert.Contains("If you are a registered user an email will be sent", device.Send("tap 1"));
                Assert.Contains(_server.WaitFor(device, "password reset mail for anne@acmelegal.example"), l => l.Contains("password reset mail for anne@acmelegal.example"));
            }
        }

        [Fact]
        public void The_settings_menu_offers_the_mobile_entries()
        {
            using (var device = Launch())
            {
                LogIn(device);
                var screen = Tap(device, "[  ]");

                // Each mobile entry must appear as a tap area in the menu opened by the gear
                // button.
                foreach (var entry in new[] { "Personalise Home Page", "Options", "Change Password", "About", "Logout" })
                    Assert.Contains("tap area " + entry, screen);
            }
        }

        [Fact]
        public void A_changed_password_is_checked_by_the_server_and_opens_the_next_login()
        {
            using (var device = Launch())
            {
                LogIn(device);
                OpenSetting(device, "Change Password");
                // On this page, fields 3, 5 and 7 take the current, new and repeated password, and
                // control 8 submits; each tap 1 dismisses the resulting dialog.
                device.Send("type 3 wrong");
                device.Send("type 5 NewPass#1");
                device.Send("type 7 NewPass#2");
                // The mismatch is caught before the current password is checked, since the wrong
                // current password gives this message first.
                Assert.Contains("Passwords should match", device.Send("tap 8"));
                device.Send("tap 1");
                device.Send("type 7 NewPass#1");
                // With matching new passwords, the wrong current password is refused with the
                // server's message.
                Assert.Contains("The current password is incorrect.", device.Send("tap 8"));
                device.Send("tap 1");

                device.Send("type 3 Staff#2024");
                Assert.Contains("Password Changed", device.Send("tap 8"));
                device.Send("tap 1");
                // Logout returns to a page asking for the password, and LogIn then signs in with
                // the new one.
                Assert.Contains("Enter your password", Tap(device, "Logout"));

                Assert.Contains("Show Timesheet", LogIn(device, "NewPass#1"));
            }
        }

        [Fact]
        public void About_shows_the_user_and_a_long_press_sends_the_device_details()
        {
            using (var device = Launch())
            {
                LogIn(device);
                var screen = OpenSetting(device, "About");
                Assert.Contains("Tenant – acme", screen);
                Assert.Contains("User – anne@acmelegal.example", screen);

                // A hold, not a tap, on the version label sends the device details, and the server
                // logs a 200 response for the telemetry path.
                Assert.Contains("Thanks, we have received your information", device.Send($"hold {device.NumberOf("BelvoVio Mobile")}"));
                Assert.Contains(_server.WaitFor(device, "/api/telemetry/tracktrace 200"), l => l.Contains("/api/telemetry/tracktrace 200"));
            }
        }

        [Fact]
        public void A_support_message_opens_an_email_to_the_helpdesk_and_the_firm()
        {
            using (var device = Launch())
            {
                var home = LogIn(device);
                // The support button's number is taken from the last "[n] button [  ]" line on the
                // home screen.
                var support = Regex.Matches(home, @"\[\s*(\d+)\] button   \[  \]").Last().Groups[1].Value;
                device.Send("tap " + support);
                device.Send($"type {device.NumberOf("editor")} The app is slow");

                var screen = Tap(device, "[ Send ]");

                // The email goes to the helpdesk, copies the firm's IT address, has a fixed
                // subject, and carries the typed text as its body; the tenant also appears on the
                // screen.
                Assert.Contains("Gmail is open: new email to support@helpdesk.example?to=it@acmelegal.example&subject=User App Issue&body=The app is slow", screen);
                Assert.Contains("Tenant: acme", screen);
                Assert.Contains("Show Timesheet", device.Send("back"));
            }
        }

        [Fact]
        public void A_button_added_to_the_home_page_layout_shows_on_the_home_page()
        {
            using (var device = Launch())
            {
                LogIn(device);
                OpenSetting(device, "Personalise Home Page");
                Tap(device, "Add New");
                // Matters is chosen as the new button's target and Files as its name; the first
                // tap 1 adds it and the second saves the layout.
                Tap(device, "row      Matters");
                device.Send($"type {device.NumberOf("entry")} Files");
                Assert.Contains("tap area Files", device.Send("tap 1"));

                Assert.Contains("Layout Saved", device.Send("tap 1"));
                device.Send("back");
                device.Send("back");
                var screen = device.Send("back");

                Assert.Contains("tap area Files", screen);
                // The layout change must also reach the server, which can take until the next
                // settings tick.
                WaitForSettingsPush(device);
            }
        }

        [Fact]
        public void The_chosen_starting_page_opens_at_the_next_start()
        {
            using (var device = Launch())
            {
                LogIn(device);
                OpenSetting(device, "Options");
                Tap(device, "Defaults");

                // Units that are not a number are not saved, and leaving the page keeps the old period.
                Tap(device, "Default Time Period");
                // The units input is the control right after the "Units" label, hence the +1; "x"
                // is not a number, so leaving shows the default 0:06 still in place.
                device.Send($"type {device.NumberOf("Units") + 1} x");
                Assert.Contains("Default Time Period | 0:06", device.Send("back"));

                Tap(device, "Starting page");
                Assert.Contains("Starting page | Timesheet", Tap(device, "Timesheet"));
            }

            // A second Launch on the same data folder starts the app again; with Timesheet as the
            // starting page, it opens at Daily Summary without a login step.
            using (var device = Launch())
            {
                Assert.Contains("Daily Summary", device.WaitFor("Daily Summary"));
            }
        }

        [Fact]
        public void Reset_to_defaults_signs_out_and_the_next_login_has_the_default_options()
        {
            using (var device = Launch())
            {
                LogIn(device);
                OpenSetting(device, "Options");
                Tap(device, "Processing");
                Tap(device, "Submission Mode");
                Assert.Contains("Submission Mode | Draft", Tap(device, "Draft"));
                // The Draft mode has reached the server before the reset is tapped.
                WaitForSettingsPush(device);

                // The reset asks for confirmation, and tap 1 then returns to the login page.
                Assert.Contains("You will need to sign in again.", Tap(device, "Reset to Defaults"));
                Assert.Contains("Enter your password", device.Send("tap 1"));
            }

            // The reset also drops the server address the device stand-in gave, so the app starts again.
            using (var device = Launch())
            {
                // The reset cleared the firm, so LogIn types it again here, having found a
                // positive number for the firm field.
                LogIn(device);
                OpenSetting(device, "Options");
                // After the reset and a new login, Processing shows the default Automatic mode,
                // even though Draft had reached the server.
                Assert.Contains("Submission Mode | Automatic", Tap(device, "Processing"));
            }
        }

        // From the home page: a new lead with its required fields, saved.
        private static string SaveNewLead(Device device)
        {
            Tap(device, "New Lead");
            // The lead form loads after the tap, so the first label is awaited before typing; the
            // final tap 1 saves, returning the assign prompt.
            device.WaitFor("Nature Of Enquiry:");
            device.Send($"type {device.NumberOf("Nature Of Enquiry:")} Buying a house");
            device.Send($"type {device.NumberOf("First Name:")} Tom");
            device.Send($"type {device.NumberOf("Last Name:")} Baker");
            device.Send($"type {device.NumberOf("Email:")} tom@mail.example");
            device.Send($"type {device.NumberOf("Source:")} Referral");
            return device.Send("tap 1");
        }

        [Fact]
        public void A_new_lead_is_saved_and_assigned_to_a_staff_member()
        {
            using (var device = Launch())
            {
                LogIn(device);
                Assert.Contains("Would you like to assign the lead?", SaveNewLead(device));

                // tap 1 accepts assigning and opens the staff search; the last tap 1 confirms the
                // picked staff member and returns home.
                device.Send("tap 1");
                device.Send($"type {device.NumberOf("Search Staff")} Brian");
                device.WaitFor("Brian Hughes");
                Tap(device, "Brian Hughes");
                var screen = device.Send("tap 1");

                Assert.Contains("Show Timesheet", screen);
                // Both mutations must show on server lines without "errors": first the lead's
                // creation, then the staff assignment.
                Assert.Contains(_server.WaitFor(device, "mutation createLead"), l => l.Contains("mutation createLead") && !l.Contains("errors"));
                Assert.Contains(_server.WaitFor(device, "mutation assignStaffToLead"), l => l.Contains("mutation assignStaffToLead") && !l.Contains("errors"));
            }
        }

        [Fact]
        public void A_lead_saved_a_second_time_is_refused_with_the_servers_reason()
        {
            using (var device = Launch())
            {
                LogIn(device);
                Assert.Contains("Would you like to assign the lead?", SaveNewLead(device));
                // As before, tap 1 opens the staff search, and back leaves it for the lead form
                // that was already saved once.
                device.Send("tap 1");
                device.Send("back");
                // Back on the lead, whose source picker is empty again.
                device.Send($"type {device.NumberOf("Source:")} Referral");
                device.Send("tap 1");

                // The second save of the same lead is refused, and the server's message is shown
                // once it arrives.
                Assert.Contains("The lead exists already", device.WaitFor("The lead exists already"));
            }
        }
    }
}
