using System;
using System.IO;
using Xunit;

namespace BelvoVio.Tests.App
{
    // The editions of the app, each started as the README says (--edition NAME).
    public class EditionTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own temp folder and no
        /// saved app data carries over from another test.
        /// </summary>
        private readonly string _phoneData = Directory.CreateTempSubdirectory("belvovio-device").FullName;

        /// <summary>
        /// Fills in firm, user and password, taps Register, then blocks until a row ending in " |
        /// 1:18" is on screen. That is today's total the time tests expect, so callers start on a
        /// loaded week page rather than a half-drawn one.
        /// </summary>
        private Device LaunchAsStaff(ServerStandIn server, string edition)
        {
            var device = new Device(_phoneData, server.Url, "--edition", edition);
            device.Send($"type {device.NumberOf("firm ID:")} acme");
            device.Send($"type {device.NumberOf("user ID:")} anne@acmelegal.example");
            device.Send($"type {device.NumberOf("password:")} Staff#2024");
            device.Send($"tap {device.NumberOf("[ Register ]")}");
            device.WaitFor(" | 1:18");
            return device;
        }

        /// <summary>
        /// Returns the screen text after the tap, so tests can assert on it straight away.
        /// </summary>
        private static string Tap(Device device, string text)
        {
            return device.Send($"tap {device.NumberOf(text)}");
        }

        [Fact]
        public void An_edition_the_app_does_not_have_is_refused_with_the_names_it_has()
        {
            // Only the host is built: the unknown edition alone must make Initialise throw, and
            // the message must list every edition it accepts.
            var host = new AppHost(new[] { "--edition", "Docs" }) { DataFolder = Directory.CreateTempSubdirectory("belvovio-device").FullName };

            var refused = Assert.Throws<ArgumentException>(() => BelvoVio.App.Initialise(host, null, null));

            Assert.Contains("Mobile, Time, Connect, SAP, Orbit, MELTENEX", refused.Message);
        }

        [Fact]
        public void The_time_edition_opens_on_this_weeks_days_with_the_servers_hours()
        {
            using (var server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName))
            using (var device = LaunchAsStaff(server, "Time"))
            {
                // DayOfWeek counts Sunday as 0, so (d + 6) % 7 gives 0 for Monday and 6 for
                // Sunday. On a Wednesday (3) it gives 2, and monday is two days back.
                var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));

                Assert.Contains($"[ {DateTime.Today.DayOfWeek} ]", device.Screen);
                // The trailing " | " stops a Monday on the 1st from matching a row for the 12th.
                Assert.Contains($"Mon | {monday.Day} | ", device.Screen);
                // ddd is the current culture's short day name. Today's row must carry the server's
                // 1:18.
                Assert.Contains($"{DateTime.Today:ddd} | {DateTime.Today.Day} | 1:18", device.Screen);
                Assert.Contains("[ Telephone call ]", device.Screen);
            }
        }

        [Fact]
        public void A_time_activity_button_saved_in_personalise_shows_on_the_week_and_records_time()
        {
            using (var server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName))
            using (var device = LaunchAsStaff(server, "Time"))
            {
                Tap(device, "[ Settings ]");
                Tap(device, "Personalise Home Page");
                // Builds a home button named Quick whose action is the Drafting activity.
                Tap(device, "tap area Add New");
                device.Send($"type {device.NumberOf("entry")} Quick");
                Tap(device, "tap area Activity");
                // Drafting is tapped only once the activity list shows it.
                device.WaitFor("tap area Drafting");
                Tap(device, "tap area Drafting");
                // The toolbar's Save is element 1 on the builder and on the layout.
                device.Send("tap 1");
                device.Send("tap 1");
                // Three backs return to the week page, whose screen must now carry the Quick
                // button.
                device.Send("back");
                device.Send("back");
                var screen = device.Send("back");
                Assert.Contains("[ Quick ]", screen);

                // The button opens a timeslip preset to Drafting. Picking matter 02401 completes
                // it, and element 1 saves it.
                Tap(device, "[ Quick ]");
                Tap(device, "tap area Matter");
                device.WaitFor("02401");
                screen = Tap(device, "02401");
                Assert.Contains("Activity | Drafting", screen);
                device.Send("tap 1");

                // Saving adds the default six-minute period to today: 1:18 plus 0:06 gives 1:24.
                Assert.Contains($"{DateTime.Today:ddd} | {DateTime.Today.Day} | 1:24", device.WaitFor(" | 1:24"));
            }
        }

        [Fact]
        public void The_time_week_browsers_buttons_open_their_pages_and_its_day_name_the_calendar()
        {
            using (var server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName))
            using (var device = LaunchAsStaff(server, "Time"))
            {
                // Each week-page button is checked by the title of the page it opens, shown as "<-
                // Title". Then back returns to the week.
                Assert.Contains("<- Phone Call", Tap(device, "tap area Make Call"));
                device.Send("back");
                Assert.Contains("<- Timers", Tap(device, "tap area Timers"));
                device.Send("back");
                // The seeded drafts are listed in place of a new timeslip.
                Assert.Contains("<- Drafts", Tap(device, "tap area Record Time"));
                device.Send("back");

                // Tapping today's day name opens the calendar.
                Assert.Contains("<- Calendar", Tap(device, $"[ {DateTime.Today.DayOfWeek} ]"));
                // A day of this month in another week, and not one the calendar also shows from the month before.
                var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day > 14 ? DateTime.Today.Day - 14 : DateTime.Today.Day + 7);
                var monday = day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
                Tap(device, $"[ {day.Day} ]");

                // Picking the day moves the week page to the week holding it, recognised by its
                // Monday's day of month.
                Assert.Contains($"Mon | {monday.Day} | ", device.WaitFor($"Mon | {monday.Day} | "));
            }
        }
    }
}
