/*
 * Exercises time recording as a staff user, with each test starting from LaunchAsStaff, which logs
 * in on a fresh phone data directory. LaunchAsStaff waits until the home page's Drafts button
 * shows. Tap finds an element by its label and returns the resulting screen. OpenTimesheet waits
 * for a draft row, so the day's timeslips have loaded before tests read them. The totals and
 * counts asserted below follow from the server's starting data: 78 minutes of timeslips for today,
 * one of them an hour of Leave, and nine drafts. Tests that add home buttons or change options
 * dispose the device and launch another on the same phone data, which opens without logging in.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace BelvoVio.Tests.App
{
    // Recording time as a staff member: the day timesheet, timeslips and their pickers, timers,
    // the phone-call timer, drafts, the month calendar and the KPIs.
    public class TimesheetTests : IDisposable
    {
        private readonly string _phoneData = Directory.CreateTempSubdirectory("belvovio-device").FullName;
        private readonly ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);

        public void Dispose()
        {
            _server.Dispose();
        }

        private Device LaunchAsStaff()
        {
            var device = new Device(_phoneData, _server.Url);
            device.Send($"type {device.NumberOf("firm ID:")} acme");
            device.Send($"type {device.NumberOf("user ID:")} anne@acmelegal.example");
            device.Send($"type {device.NumberOf("password:")} Staff#2024");
            device.Send($"tap {device.NumberOf("[ Register ]")}");
            // Waits on the label and separator rather than on a count, since the count arrives
            // from the server later.
            device.WaitFor("Drafts | ");
            return device;
        }

        private static string Tap(Device device, string text)
        {
            return device.Send($"tap {device.NumberOf(text)}");
        }

        private static string OpenTimesheet(Device device)
        {
            Tap(device, "[ Show Timesheet ]");
            // A draft row appears only once the day's timeslips have loaded, so callers can read
            // rows from the returned screen.
            return device.WaitFor("| Draft");
        }

        // Adds a home button for the Drafting activity through the home page's button builder.
        private static void AddDraftingButton(Device device, string label, bool dateRange)
        {
            Tap(device, "[  ]");
            Tap(device, "Personalise Home Page");
            Tap(device, "tap area Add New");
            Tap(device, "row      Timeslip");
            device.Send($"type {device.NumberOf("entry")} {label}");
            // The switch is the element numbered just after its label.
            if (dateRange) device.Send($"tap {device.NumberOf("Use Date Range") + 1}");
            Tap(device, "tap area Activity");
            device.WaitFor("tap area Drafting");
            Tap(device, "tap area Drafting");
            device.Send("tap 1");
            device.Send("tap 1");
            // The one-second wait gives the app time to act before the caller disposes the device
            // and relaunches, expecting the new button.
            device.Send("wait 1");
        }

        [Fact]
        public void The_day_timesheet_lists_the_days_timeslips_and_moves_between_days()
        {
            using (var device = LaunchAsStaff())
            {
                var screen = OpenTimesheet(device);
                // 78 minutes show as 1:18, and the hour of Leave is one of today's rows.
                Assert.Contains("Total:  1:18", screen);
                Assert.Contains("Leave |  | 1:00 | Draft", screen);

                Tap(device, " < ");
                // Waits for yesterday's heading, in the day page's dddd, d MMM yyyy format, before
                // checking that the Leave row is gone.
                screen = device.WaitFor($"{DateTime.Today.AddDays(-1):dddd, d MMM yyyy}");
                Assert.Contains($"{DateTime.Today.AddDays(-1):dddd, d MMM yyyy}", screen);
                Assert.DoesNotContain("Leave |  | 1:00 | Draft", screen);

                Tap(device, " > ");
                Assert.Contains("Leave |  | 1:00 | Draft", device.WaitFor("Leave |  | 1:00 | Draft"));
            }
        }

        [Fact]
        public void Changing_a_drafts_time_saves_it_and_the_timesheet_shows_the_new_total()
        {
            using (var device = LaunchAsStaff())
            {
                OpenTimesheet(device);
                // Opens the hour of Leave; tapping its time opens the time picker, and the 1:12
                // preset gives 72 minutes.
                Tap(device, "1:00 | Draft");
                Assert.Contains("Select Time", Tap(device, "60 minutes"));
                Assert.Contains("72 minutes", Tap(device, "[ 1:12 ]"));
                // The toolbar's Save is element 1 on both pages.
                Assert.Contains("tap area 72 minutes", device.Send("tap 1"));

                // Saving the timeslip changes the day from 78 to 78 - 60 + 72 = 90 minutes, shown
                // as 1:30.
                device.Send("tap 1");
                var screen = device.WaitFor("Total:  1:30");

                Assert.Contains("Total:  1:30", screen);
                Assert.Contains("1:12 | Draft", screen);
                // Checks that no row is still shown as loading once the new total has arrived.
                Assert.DoesNotContain("(loading...)", screen);
            }
        }

        [Fact]
        public void The_activity_picker_offers_favourites_once_then_all_activities()
        {
            using (var device = LaunchAsStaff())
            {
                OpenTimesheet(device);
                Tap(device, "1:00 | Draft");
                Tap(device, "Activity | Leave");
                var screen = device.WaitFor("Drafting");
                // Drafting must appear in exactly one row, so no favourite is listed twice, and an
                // activity outside the favourites stays absent until All is chosen.
                Assert.Single(Regex.Matches(screen, @"row +Drafting"));
                Assert.DoesNotContain("Research", screen);

                Tap(device, "tap area All");
                screen = Tap(device, "tap area Research");

                Assert.Contains("Activity | Research", screen);
            }
        }

        [Fact]
        public void A_new_timer_with_an_activity_is_kept_in_the_timers_list()
        {
            using (var device = LaunchAsStaff())
            {
                Tap(device, "tap area Timers");
                Tap(device, "tap area Create New Timer");
                // A new timer starts from zero, and its activity reads Required until one is
                // picked.
                Assert.Contains("00:00:00", device.WaitFor("00:00:00"));
                Tap(device, "Activity | Required");
                device.WaitFor("tap area Drafting");
                Assert.Contains("Activity | Drafting", Tap(device, "tap area Drafting"));

                var screen = Tap(device, "tap area Close");

                // Closing lists the timer as matter, activity and elapsed time, with no matter
                // chosen yet.
                Assert.Contains("No Matter Selected | Drafting | 0:00", screen);
            }
        }

        [Fact]
        public void A_call_from_the_phone_timer_opens_a_timeslip_for_the_call()
        {
            using (var device = LaunchAsStaff())
            {
                OpenTimesheet(device);
                // Element 1 on the timesheet opens the phone timer, and the 0 key is tapped on its
                // keypad.
                device.Send("tap 1");
                var keypad = Tap(device, "tap area 0 |");
                // The call button is the keypad's last element.
                var call = Regex.Matches(keypad, @"\[(\d+)\]").Count;
                Assert.Contains("Phone is open: dialling 0", device.Send($"tap {call}"));
                // Lets fifteen seconds of call pass; going back to the app then shows the new
                // timeslip.
                device.Send("wait 15");

                var screen = device.Send("back");

                Assert.Contains("Activity | Telephone call", screen);
                Assert.Contains("Notes | Call to 0", screen);
            }
        }

        [Fact]
        public void A_contact_picked_on_the_contacts_tab_is_called_and_the_call_opens_a_timeslip()
        {
            using (var device = LaunchAsStaff())
            {
                OpenTimesheet(device);
                device.Send("tap 1");
                // The second tab of the phone timer lists contacts, and tapping one dials that
                // contact's number.
                Assert.Contains("Contacts is open", device.Send("tab 2"));

                Assert.Contains("Phone is open: dialling 0412 555 010", Tap(device, "Chris Walker"));
                device.Send("wait 15");

                Assert.Contains("Notes | Call to 0412 555 010", device.Send("back"));
            }
        }

        [Fact]
        public void Submitting_a_draft_after_confirming_takes_it_off_the_drafts()
        {
            using (var device = LaunchAsStaff())
            {
                device.WaitFor("Drafts | 9");
                var screen = Tap(device, "Drafts | 9");
                Assert.Contains("Brown - Divorce | 24 minutes", screen);

                Tap(device, "Brown - Divorce");
                // Submitting asks twice, first to confirm and then because the draft is not dated
                // today; only after the second Yes does the count drop from 9 to 8.
                Assert.Contains("Submit this timeslip?", Tap(device, "[ Submit ]"));
                Assert.Contains("not for today", Tap(device, "[ Yes ]"));
                Tap(device, "[ Yes ]");

                Assert.Contains("Drafts | 8", device.WaitFor("Drafts | 8"));
            }
        }

        [Fact]
        public void The_calendar_shows_the_months_statistics_and_picking_a_day_opens_it()
        {
            using (var device = LaunchAsStaff())
            {
                OpenTimesheet(device);
                Tap(device, "tap area Calendar");
                var screen = device.WaitFor("Chargeable Hours");
                Assert.Contains($"{DateTime.Today:MMMM yyyy}", screen);
                Assert.Contains("Chargeable Hours", screen);

                Tap(device, "Chargeable Hours");
                // The chargeable list holds the month's matters, without the firm's own time, and adds up to its total.
                screen = device.WaitFor(" row ");
                // Captures hours and minutes from rows that end in a dollar amount; rows of 1:30
                // and 0:45, for example, give 90 + 45 = 135 minutes, which must equal a Total of
                // 2:15.
                var rows = Regex.Matches(screen, @"row .* \| (\d+):(\d\d) \| \$");
                var total = Regex.Match(screen, @"Total: (\d+):(\d\d)");
                Assert.Equal(int.Parse(total.Groups[1].Value) * 60 + int.Parse(total.Groups[2].Value), rows.Sum(r => int.Parse(r.Groups[1].Value) * 60 + int.Parse(r.Groups[2].Value)));
                Assert.DoesNotContain("Firm activities", screen);
                device.Send("back");
                // A day other than the one the timesheet shows (picking that one changes nothing).
                var day = DateTime.Today.Day == 15 ? 14 : 15;
                Tap(device, $"[ {day} ]");

                var picked = $"{new DateTime(DateTime.Today.Year, DateTime.Today.Month, day):dddd, d MMM yyyy}";
                Assert.Contains(picked, device.WaitFor(picked));
            }
        }

        [Fact]
        public void The_kpis_show_the_days_unsubmitted_time()
        {
            using (var device = LaunchAsStaff())
            {
                OpenTimesheet(device);
                Tap(device, "tap area KPIs");
                device.WaitFor("tap area Day");

                Tap(device, "tap area Day");
                var screen = device.WaitFor("1:18 hours");

                // The KPI page writes the date with a two-digit day, unlike the timesheet heading.
                Assert.Contains($"{DateTime.Today:dddd dd MMM yyyy}", screen);
                Assert.Contains("1:18 hours", screen);
                Assert.DoesNotContain("(loading...)", screen);
            }
        }

        [Fact]
        public void A_home_button_records_its_activity_for_the_default_time()
        {
            using (var device = LaunchAsStaff())
            {
                AddDraftingButton(device, "Quick", false);
            }

            // Launched on the same phone data without logging in, so it relies on the saved
            // session and on the stored button.
            using (var device = new Device(_phoneData, _server.Url))
            {
                device.WaitFor("tap area Quick");
                var screen = Tap(device, "tap area Quick");
                // A button with no date range opens a timeslip at the default 6 minutes with its
                // activity already set.
                Assert.Contains("tap area 6 minutes", screen);
                Assert.Contains("Activity | Drafting", screen);

                // Saving adds one draft to the nine already there.
                Assert.Contains("Drafts | 10", device.Send("tap 1"));
            }
        }

        [Fact]
        public void A_date_range_button_records_a_timeslip_for_each_working_day()
        {
            using (var device = LaunchAsStaff())
            {
                AddDraftingButton(device, "Range", true);
            }

            using (var device = new Device(_phoneData, _server.Url))
            {
                device.WaitFor("tap area Range");
                Tap(device, "tap area Range");
                // (DayOfWeek + 6) % 7 counts the days since Monday, with Sunday as 0; subtracting
                // that and adding 7 gives next week's Monday. A Wednesday gives 2, so the date
                // goes 2 days back and 7 on; a Sunday gives 6 back and 7 on, which is tomorrow.
                var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7) + 7);
                // The date field is the element after its label; the range runs Monday to Sunday,
                // seven days of which five are working days.
                device.Send($"type {device.NumberOf("Start Date") + 1} {monday:yyyy-MM-dd}");
                var screen = device.Send($"type {device.NumberOf("End Date") + 1} {monday.AddDays(6):yyyy-MM-dd}");
                Assert.Contains("5 Working Days", screen);
                Assert.Contains("Select Time", Tap(device, "tap area 6 minutes"));
                Tap(device, "[ 0:30 ]");
                Assert.Contains("tap area 30 minutes", device.Send("tap 1"));

                // One timeslip for each working day takes the drafts from 9 to 14.
                Assert.Contains("Drafts | 14", device.Send("tap 1"));
                // The range's first two days, on the day timesheet.
                Tap(device, " > ");
                Tap(device, $"Mon | {monday.Day} |");
                Tap(device, "[ Show Timesheet ]");
                Assert.Contains("0:30 | Draft", device.WaitFor("0:30 | Draft"));
                Tap(device, " > ");
                // Waits for Tuesday's heading first, because Monday's 0:30 row would otherwise
                // satisfy the wait.
                device.WaitFor($"{monday.AddDays(1):dddd, d MMM yyyy}");
                screen = device.WaitFor("0:30 | Draft");
                Assert.Contains($"{monday.AddDays(1):dddd, d MMM yyyy}", screen);
                Assert.Contains("0:30 | Draft", screen);
            }
        }

        [Fact]
        public void A_default_matter_set_in_the_options_fills_a_new_timeslip_from_the_timesheet()
        {
            using (var device = LaunchAsStaff())
            {
                Tap(device, "[  ]");
                Tap(device, "Options");
                Tap(device, "Defaults");
                device.WaitFor("Default Matter");
                Tap(device, "Default Matter");
                // Waits for the matter list, then picks the row for file 02401.
                device.WaitFor("| 02401 |");
                Assert.Contains("Default Matter | 02401", Tap(device, "| 02401 |"));
                // Backs out of the option pages to the home page before the timesheet is opened.
                device.Send("back");
                device.Send("back");
                device.Send("back");
                OpenTimesheet(device);

                // The toolbar's Timesheet (element 2) opens a new timeslip.
                Assert.Contains("Matter | 02401", device.Send("tap 2"));
            }
        }

        [Fact]
        public void With_the_timesheet_as_starting_page_the_app_opens_on_todays_timesheet()
        {
            using (var device = LaunchAsStaff())
            {
                Tap(device, "[  ]");
                Tap(device, "Options");
                Tap(device, "Defaults");
                device.WaitFor("Starting page");
                Tap(device, "Starting page");
                // The choice is kept in the phone data, so the next launch on it opens today's
                // timesheet directly.
                Tap(device, "| Timesheet");
            }

            using (var device = new Device(_phoneData, _server.Url))
            {
                var screen = device.WaitFor("1:00 | Draft");
                Assert.Contains($"{DateTime.Today:dddd, d MMM yyyy}", screen);

                Tap(device, " < ");
                Assert.Contains($"{DateTime.Today.AddDays(-1):dddd, d MMM yyyy}", device.WaitFor($"{DateTime.Today.AddDays(-1):dddd, d MMM yyyy}"));
                Tap(device, " > ");
                Assert.Contains("1:00 | Draft", device.WaitFor("1:00 | Draft"));
            }
        }
    }
}
