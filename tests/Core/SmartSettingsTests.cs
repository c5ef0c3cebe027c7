/*
 * Tests the smart settings orchestrator against a fresh local database filled with earlier
 * timeslip actions. Orchestrator seeds the rows and collects every published event in a list. Each
 * test records one more action, runs CheckForSmartSettings, and looks for a UserQuestion that
 * offers the file as the default matter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.BelvoVio_Mobile.SmartSettings;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Settings;
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;
using Xunit;

namespace BelvoVio.Tests.Core
{
    // The smart settings orchestrator learns from the actions in the local database.
    public class SmartSettingsTests
    {
        [Fact]
        public void A_matter_in_half_the_recent_actions_is_offered_as_the_default_and_one_in_fewer_is_not()
        {
            // With the new action: 10 of 20, then 10 of 21.
            Assert.True(OffersDefaultMatter(otherActions: 10));
            // Eleven other actions give 10 of 21, just under half, so no offer is made.
            Assert.False(OffersDefaultMatter(otherActions: 11));
        }

        [Fact]
        public void With_suggest_buttons_off_a_pending_button_holds_the_default_matter_back_for_one_check_only()
        {
            // Fifteen Drafting slips on 02401: enough for a suggested button and for the default matter.
            var published = new List<IEvent>();
            var smart = Orchestrator(published, Enumerable.Range(0, 14).Select(_ => Action("02401", "Drafting")), suggestButtons: false);
            smart.Process(new UserActionRecorded { ActionInfo = Action("02401", "Drafting") });

            // The first check publishes nothing while a button suggestion is pending with suggest
            // buttons off; the second check then offers the default matter.
            smart.Process(new CheckForSmartSettings());
            Assert.Empty(published);
            smart.Process(new CheckForSmartSettings());

            Assert.Contains(published.OfType<UserQuestion>(), q => q.Content.Contains("file: 02401"));
        }

        private static bool OffersDefaultMatter(int otherActions)
        {
            var published = new List<IEvent>();
            // Nine earlier actions on 02401 plus the recorded one make ten, set against the given
            // number of actions on another file.
            var smart = Orchestrator(published, Enumerable.Repeat("02401", 9).Concat(Enumerable.Repeat("02402", otherActions)).Select(file => Action(file)));
            smart.Process(new UserActionRecorded { ActionInfo = Action("02401") });
            smart.Process(new CheckForSmartSettings());

            return published.OfType<UserQuestion>().Any(q => q.Content.Contains("file: 02401"));
        }

        private static SmartSettingsOrchestrator Orchestrator(List<IEvent> published, IEnumerable<UserActionInfo> earlierActions, bool suggestButtons = true)
        {
            Forms.Init(Forms.Context, null); // keeps the context an app started earlier in this run still reads
            // Set only when missing, so later calls in the same run keep the first Application.
            if (Application.Current == null) Application.Current = new Application();
            // A new database file in a new temp directory on each call, so no rows carry over
            // between calls.
            LocalDb.Init(Path.Combine(Directory.CreateTempSubdirectory("belvovio-db").FullName, "BelvoVio.db3"));
            foreach (var action in earlierActions)
                LocalDb.Db.InsertAsync(action).Wait();

            var app = new AppController(new ConfigurationProvider());
            app.Settings.SuggestCustomButtons = suggestButtons;
            var smart = new SmartSettingsOrchestrator(app, null, null, null);
            smart.ConfigurePublishFunc(published.Add);
            return smart;
        }

        private static UserActionInfo Action(string fileNumber, string activity = null)
        {
            // Matter and activity are stored as small JSON objects, and a missing activity leaves
            // ActivityJson null.
            return new UserActionInfo
            {
                MatterJson = "{\"FileNumber\":\"" + fileNumber + "\"}",
                ActivityJson = activity == null ? null : "{\"StringValue\":\"" + activity + "\"}",
                Action = ActionType.Timeslip
            };
        }
    }
}
