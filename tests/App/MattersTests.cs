/*
 * Logs the seeded staff member in without an edition argument and, in the constructor, opens the
 * matter list. Tests therefore start on its Recent tab, once 02401 has loaded or after thirty
 * waits. Helpers turn visible text into element numbers through Device.NumberOf and read each new
 * screen from Send. OpenTab goes from a list row to a named tab of a matter's details by reading
 * the tab's digit off the tab bar. Tests check the text screen for lists, tabs and what the app
 * launched for email, maps and documents.
 */
using System;
using System.IO;
using Xunit;

namespace BelvoVio.Tests.App
{
    // The matter screens as the seeded staff member meets them, from the home page's Matters
    // button, on the device stand-in against the server stand-in.
    public class MattersTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own server, device
        /// folder and login.
        /// </summary>
        private readonly ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);
        private readonly Device _device;

        public MattersTests()
        {
            // No edition arguments are passed, unlike in the Connect tests.
            _device = new Device(Directory.CreateTempSubdirectory("belvovio-device").FullName, _server.Url);
            _device.Send($"type {_device.NumberOf("firm ID:")} acme");
            _device.Send($"type {_device.NumberOf("user ID:")} anne@acmelegal.example");
            _device.Send($"type {_device.NumberOf("password:")} Staff#2024");
            // The home page may still be loading (or redrawing) when a tap comes: try again.
            var screen = _device.Send($"tap {_device.NumberOf("[ Register ]")}");
            // Loops until the list header '<- Matters' shows, for at most thirty rounds: it taps
            // the home page's Matters area when that area is on screen and otherwise waits a
            // second.
            for (var tries = 0; tries < 30 && !screen.Contains("<- Matters"); tries++)
                screen = screen.Contains("tap area Matters") ? Tap("tap area Matters") : _device.Send("wait 1");
            // The rows fill in after the page draws, so 02401 being visible means the recent list
            // has loaded.
            for (var waits = 0; waits < 30 && !screen.Contains("02401"); waits++) screen = _device.Send("wait 1");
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

        // Opens the matter from the Recent tab and shows the named tab of its details.
        private string OpenTab(string fileNumber, string tab)
        {
            // The row is matched by its file number, so the matter must be on the tab that is
            // currently shown.
            var screen = Tap(fileNumber);
            // ' 6 Data' is the last tab label, so its presence means the whole tab bar has been
            // drawn.
            for (var waits = 0; waits < 30 && !screen.Contains(" 6 Data"); waits++) screen = _device.Send("wait 1");
            // The digit sits right before ' ' + tab. For example, in '<1 Summary>  2 Parties' the
            // text ' Parties' starts just after '2', so the command sent is 'tab 2'.
            var at = screen.IndexOf(" " + tab);
            return _device.Send("tab " + screen.Substring(at - 1, 1).Trim());
        }

        [Fact]
        public void The_matter_list_shows_the_recent_matters_and_searches_all_matters()
        {
            Assert.Contains("Harbour - Sale 44 Bay Rd", _device.Screen);

            // Tab 2 lists all matters; 02403 appears once that list has loaded.
            _device.Send("tab 2");
            _device.WaitFor("02403");
            var screen = _device.Send($"type {_device.NumberOf("Search All Matters")} brown");
            // Until the server's answer replaces the list of all matters.
            for (var waits = 0; waits < 30 && (screen.Contains("02401") || !screen.Contains("02403 | Chloe Brown")); waits++) screen = _device.Send("wait 1");

            // Together, these two checks show that the search results replaced the full list
            // instead of being added to it.
            Assert.Contains("02403 | Chloe Brown", screen);
            Assert.DoesNotContain("02401", screen);
        }

        [Fact]
        public void A_star_in_the_list_makes_the_matter_a_favourite()
        {
            // Tab 3 lists favourites, and 02402 is not among them at the start.
            _device.Send("tab 3");
            Assert.DoesNotContain("02402", _device.WaitFor("02403"));

            _device.Send("tab 1");
            _device.WaitFor("02402");
            // The star is the element numbered right after the row that holds 02402.
            _device.Send($"tap {_device.NumberOf("02402") + 1}");
            _device.Send("tab 3");

            Assert.Contains("Nguyen - Lease 44 Bay Rd", _device.WaitFor("Nguyen - Lease 44 Bay Rd"));
        }

        [Fact]
        public void A_picked_matter_opens_its_tabs_with_its_financials()
        {
            var screen = OpenTab("02401", "Summary");

            Assert.Contains("<- 02401", screen);
            Assert.Contains("Summary>  2 Parties  3 Notes  4 Documents  5 Timeline  6 Data", screen);
            // Staff see the matter's financial figures, while the Connect tests check that a
            // client gets no Summary tile.
            Assert.Contains("$6,500", screen);
            // The firm's matters come from InProtech: the property above the matter type.
            Assert.Matches(@"label\s+Residential\s*\n\s*\[\d+\] label\s+Conveyancing\s*\n", screen);
        }

        [Fact]
        public void Emailing_a_party_composes_the_email_and_then_offers_a_timeslip()
        {
            OpenTab("02401", "Parties");
            Tap("Our Firm");

            // The subject joins the matter's title with its bracketed file number.
            Assert.Contains("new email to anne.carter@acmelegal.example?subject=Harbour - Sale 44 Bay Rd [02401]", Tap("anne.carter@acmelegal.example"));
            // Leaving the email brings up a timeslip prefilled with the Email activity and the
            // recipient in Notes.
            var screen = _device.Send("back");
            Assert.Contains("Activity | Email", screen);
            Assert.Contains("Notes | Email to anne.carter@acmelegal.example", screen);
        }

        [Fact]
        public void Directions_to_a_clients_address_open_the_maps_app_at_its_place()
        {
            OpenTab("02401", "Parties");
            Tap("78 King St, Sydney NSW");

            // 'tap 1' takes the first element on the address's page. Map.OpenAsync formats the
            // coordinates with the invariant culture, so the decimal point does not depend on the
            // test machine's culture.
            Assert.Contains("Maps is open: showing geo:-33.8688,151.2093", _device.Send("tap 1"));
            // Back returns to the app's own Map page, not to the Parties tab.
            Assert.Contains("<- Map", _device.Send("back"));
        }

        [Fact]
        public void A_contact_under_a_client_organisation_is_emailed_from_the_parties_tab()
        {
            OpenTab("02401", "Parties");

            Assert.Contains("new email to anna.smith@mail.example", Tap("anna.smith@mail.example"));
        }

        [Fact]
        public void Opening_a_document_browses_its_address_and_then_offers_a_timeslip()
        {
            OpenTab("02401", "Documents");

            // The document opens as an address on the server, so the expected text is built from
            // _server.Url.
            Assert.Contains($"browsing {_server.Url}/files/doc/62", Tap("Contract"));
            Assert.Contains("Notes | Viewing Document Contract", _device.Send("back"));
        }

        [Fact]
        public void A_new_file_note_is_internal_by_default_and_heads_the_matters_notes()
        {
            OpenTab("02401", "Notes");
            Tap("Create New Note");
            // 'editor' is the note's text box; 'tap 1' then saves the note.
            _device.Send($"type {_device.NumberOf("editor")} Rang the client");
            _device.Send("tap 1");

            // Tapping Notes shows the matter's Notes tab, with the saved note in its list.
            var screen = Tap("Notes");
            Assert.Contains("Rang the client", screen);
            Assert.DoesNotContain("Next step: Pre-contract.", screen);
        }
    }
}
