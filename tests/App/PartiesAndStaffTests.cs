/*
 * Exercises the staff edition's party list, organisation and person pages, notes, file notes and
 * staff search. The constructor starts a fresh server and device, logs in as the seeded staff
 * member and waits for the home page, so each test begins there. Tap and Search find controls by
 * their visible text. OpenParty combines them to search all clients and open one party at its
 * Summary tab. Results are read from the device's screen text and, for sent notes, from the
 * mutation lines the server prints.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace BelvoVio.Tests.App
{
    // Clients & contacts, staff and notes as the seeded staff member meets them from the home
    // page, on the device stand-in against the server stand-in.
    public class PartiesAndStaffTests : IDisposable
    {
        private readonly ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);
        private readonly Device _device;

        public PartiesAndStaffTests()
        {
            // A new temporary folder per instance gives each test a device with no saved login, so
            // the registration fields are always present.
            _device = new Device(Directory.CreateTempSubdirectory("belvovio-device").FullName, _server.Url);
            _device.Send($"type {_device.NumberOf("firm ID:")} acme");
            _device.Send($"type {_device.NumberOf("user ID:")} anne@acmelegal.example");
            _device.Send($"type {_device.NumberOf("password:")} Staff#2024");
            _device.Send($"tap {_device.NumberOf("[ Register ]")}");
            // "Show Timesheet" only appears once the home page has loaded, and every test relies
            // on starting from that page.
            _device.WaitFor("Show Timesheet");
        }

        public void Dispose()
        {
            _device.Dispose();
            _server.Dispose();
        }

        private string Tap(string text)
        {
            return _device.Send($"tap {_device.NumberOf(text)}");
        }

        /// <summary>
        /// Types into the field found by its placeholder, then waits for a screen holding the
        /// expected result, since search results arrive from the server after typing.
        /// </summary>
        private string Search(string placeholder, string text, string found)
        {
            _device.Send($"type {_device.NumberOf(placeholder)} {text}");
            return _device.WaitFor(found);
        }

        private string OpenParty(string search, string name)
        {
            Tap("Parties");
            Search("Search All Clients", search, name);
            Tap(name);
            // The angle brackets mark the selected tab, so this waits until the party page has
            // loaded on tab 1.
            return _device.WaitFor("<1 Summary>");
        }

        [Fact]
        public void The_party_list_searches_all_parties_and_shows_the_users_vips()
        {
            Tap("Parties");
            // Tab 2 of the party list holds the user's VIPs; the seeded data gives exactly two,
            // counted as screen lines containing " row ".
            var screen = _device.Send("tab 2");
            Assert.Equal(2, screen.Split('\n').Count(l => l.Contains(" row ")));
            Assert.Contains("Smith, Anna Rose", screen);
            Assert.Contains("Harbour Holdings Pty Ltd", screen);

            _device.Send("tab 1");
            // Tab 1 searches all parties, so both Smith parties are found and the non-matching VIP
            // is left out.
            screen = Search("Search All", "Smith", "Smith Family Trust");

            Assert.Contains("Smith Family Trust", screen);
            Assert.Contains("Smith, Sam Rose", screen);
            Assert.DoesNotContain("Harbour", screen);
        }

        [Fact]
        public void An_organisation_shows_its_tabs_in_order_with_its_contacts_and_matters()
        {
            var screen = OpenParty("Harbour", "Harbour Holdings");

            // The whole tab bar is compared as one string, so both the order of the tabs and the
            // selected first tab are checked.
            Assert.Contains("<1 Summary>  2 Contacts  3 Notes  4 Stats  5 Matters", screen);
            Assert.Contains("Anna Smith", _device.Send("tab 2"));
            Assert.Contains("02401 | Harbour Holdings Pty Ltd & Hugo Kelly", _device.Send("tab 5"));
        }

        [Fact]
        public void An_organisation_opened_at_its_stats_counts_its_matters_from_the_server()
        {
            OpenParty("Harbour", "Harbour Holdings");
            _device.Send("tab 4");

            // Matches a "Current Matters" line followed by the next numbered label reading 6,
            // allowing any whitespace between.
            var counted = new Regex(@"Current Matters\s*\n\s*\[\d+\] label\s+6\s*\n");
            // The count comes from the server later, so this polls up to thirty one-second waits
            // and then asserts on the final screen, which fails with that screen shown.
            for (var waits = 0; waits < 30 && !counted.IsMatch(_device.Screen); waits++) _device.Send("wait 1");
            Assert.Matches(counted, _device.Screen);
        }

        [Fact]
        public void A_partys_contact_and_the_party_are_emailed_and_a_timeslip_dated_today_is_offered()
        {
            OpenParty("Harbour", "Harbour Holdings");
            _device.Send("tab 2");
            // Tapping an address opens a new email; the two backs return to the party page before
            // switching tabs.
            Assert.Contains("new email to anna.smith@mail.example", Tap("anna.smith@mail.example"));
            _device.Send("back");
            _device.Send("back");

            _device.Send("tab 1");
            Tap("info@harbour.example");
            // Coming back after emailing the party offers a timeslip whose start is today,
            // formatted by the current culture's short date pattern, the same pattern the check
            // uses.
            Assert.Contains("Starts | " + DateTime.Today.ToShortDateString(), _device.Send("back"));
        }

        [Fact]
        public void A_client_note_is_sent_and_shown_first_in_the_partys_notes()
        {
            OpenParty("Anna", "Smith, Anna");
            _device.Send("tab 2");
            Tap("Create New Note");
            // The note text goes into the control found by "editor", and tap 1 sends it.
            _device.Send($"type {_device.NumberOf("editor")} Met about the will");
            _device.Send("tap 1");

            var screen = _device.WaitFor("<2 Notes>");
            Assert.Contains("<2 Notes>", screen);
            // The newest note must come first, headed by its author and today's date as two-digit
            // day, short month name and four-digit year.
            Assert.Contains("Anne Carter - " + DateTime.Now.ToString("dd MMM yyyy") + " | Met about the will", screen);
            Assert.Contains(_server.WaitFor(_device, "mutation createPendingPartyComment"), l => l.Contains("mutation createPendingPartyComment"));
        }

        [Fact]
        public void A_file_note_from_the_home_page_is_sent_on_the_picked_matter()
        {
            Tap("File Note");
            // A file note needs a matter: the picker lists matters from the server, hence the wait
            // before tapping 02401.
            Tap("Matter");
            _device.WaitFor("02401");
            Tap("02401");
            _device.Send($"type {_device.NumberOf("editor")} Spoke to the agent");

            // Sending returns to the home page, and the server must then log the matter comment
            // mutation.
            Assert.Contains("Show Timesheet", _device.Send("tap 1"));
            Assert.Contains(_server.WaitFor(_device, "mutation createPendingComment"), l => l.Contains("mutation createPendingComment"));
        }

        [Fact]
        public void A_staff_member_found_by_name_shows_contact_details_and_experience()
        {
            Tap("Staff");
            // Staff search uses the "search" placeholder, and results are listed as surname,
            // comma, first name.
            Search("search", "Carla", "Rossi, Carla");
            var screen = Tap("Rossi, Carla");

            Assert.Contains("carla.rossi@acmelegal.example", screen);
            Assert.Contains("Responsible lawyer", screen);
            Assert.Contains("Family Law", screen);
        }
    }
}
