/*
 * Seeds a fresh local database with earlier timeslip actions through LocalDb, builds a
 * SmartSettingsOrchestrator whose published events land in a list, then feeds it a
 * UserActionRecorded followed by CheckForSmartSettings. The tests read either the UserQuestion
 * events it publishes or the SuggestedButton rows it stores. Orchestrator must be called before
 * anything else, because it starts Forms, sets Application.Current and points LocalDb at a new
 * database. Because each call gets its own database, only the actions seeded for that test are
 * counted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using BelvoVio.Features.Alerts;
using BelvoVio.Features.BelvoVio_Mobile.SmartSettings;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Settings;
using MelnoMex.BelvoVio.Domain;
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
            // Eleven other actions push the total to 21, so the ten on 02401 fall just below half.
            Assert.False(OffersDefaultMatter(otherActions: 11));
        }

        [Fact]
        public void With_suggest_buttons_off_a_pending_button_holds_the_default_matter_back_for_one_check_only()
        {
            // Fifteen Drafting slips on 02401: enough for a suggested button and for the default matter.
            var published = new List<IEvent>();
            var smart = Orchestrator(published, Enumerable.Range(0, 14).Select(_ => Action("02401", "Drafting")), suggestButtons: false);
            smart.Process(new UserActionRecorded { ActionInfo = Action("02401", "Drafting") });

            // Suggest buttons are off, yet the pending Drafting button still holds this first
            // check back, so nothing is published.
            smart.Process(new CheckForSmartSettings());
            Assert.Empty(published);
            // On the second check nothing holds the question back any longer, so the
            // default-matter question for 02401 is published.
            smart.Process(new CheckForSmartSettings());

            Assert.Contains(published.OfType<UserQuestion>(), q => q.Content.Contains("file: 02401"));
        }

        [Fact]
        public void A_suggested_button_once_recorded_is_not_suggested_again()
        {
            // Fifteen Drafting slips, then a sixteenth: on one file (matter only), on other files
            // (activity only), and of 30 minutes on other files (duration only).
            Assert.Equal(1, RecordedSuggestions(i => Action("02401", "Drafting")));
            // Files run 02410 to 02423 and then 02430 and 02431, all different, so only the
            // Drafting activity repeats.
            Assert.Equal(1, RecordedSuggestions(i => Action("024" + i, "Drafting")));
            // As above, the file numbers are all different, so only the 30-minute duration repeats
            // along with the activity.
            Assert.Equal(1, RecordedSuggestions(i => Action("024" + i, "Drafting", TimeSpan.FromMinutes(30))));
        }

        private static int RecordedSuggestions(Func<int, UserActionInfo> action)
        {
            // Range(10, 14) yields 10 through 23, so the seeded file numbers never match the 30
            // and 31 processed below.
            var smart = Orchestrator(new List<IEvent>(), Enumerable.Range(10, 14).Select(action), suggestButtons: false);
            // The suggestion is stored on the background scheduler: here it is stored at once.
            var background = RxRvApp.BackgroundScheduler;
            // The scheduler is static and shared, so it is swapped only for this loop.
            RxRvApp.BackgroundScheduler = ImmediateScheduler.Instance;
            try
            {
                // Pass 30 is the fifteenth action and reaches the threshold; pass 31 is the
                // sixteenth, which must not store a second row.
                foreach (var i in new[] { 30, 31 })
                {
                    smart.Process(new UserActionRecorded { ActionInfo = action(i) });
                    smart.Process(new CheckForSmartSettings());
                }
            }
            finally
            {
                // Restored in finally so that later tests do not inherit the immediate scheduler,
                // even if Process throws.
                RxRvApp.BackgroundScheduler = background;
            }
            // Counts every row in the database, which holds only this call's data.
            return LocalDb.SelectAll<SuggestedButton>().Count();
        }

        private static bool OffersDefaultMatter(int otherActions)
        {
            var published = new List<IEvent>();
            // Nine seeded 02401 actions plus the one processed next make ten.
            var smart = Orchestrator(published, Enumerable.Repeat("02401", 9).Concat(Enumerable.Repeat("02402", otherActions)).Select(file => Action(file)));
            smart.Process(new UserActionRecorded { ActionInfo = Action("02401") });
            smart.Process(new CheckForSmartSettings());

            return published.OfType<UserQuestion>().Any(q => q.Content.Contains("file: 02401"));
        }

        private static SmartSettingsOrchestrator Orchestrator(List<IEvent> published, IEnumerable<UserActionInfo> earlierActions, bool suggestButtons = true)
        {
            Forms.Init(Forms.Context, null); // keeps the context an app started earlier in this run still reads
            // An Application already set by an earlier test is kept.
            if (Application.Current == null) Application.Current = new Application();
            LocalDb.Init(Path.Combine(Directory.CreateTempSubdirectory("belvovio-db").FullName, "BelvoVio.db3"));
            foreach (var action in earlierActions)
                LocalDb.Db.InsertAsync(action).Wait();

            var app = new AppController(new ConfigurationProvider());
            app.Settings.SuggestCustomButtons = suggestButtons;
            var smart = new SmartSettingsOrchestrator(app, null, null, null);
            // Published events are captured in the list as they are published.
            smart.ConfigurePublishFunc(published.Add);
            return smart;
        }

        private static UserActionInfo Action(string fileNumber, string activity = null, TimeSpan duration = default)
        {
            return new UserActionInfo
            {
                Duration = duration,
                MatterJson = "{\"FileNumber\":\"" + fileNumber + "\"}",
                ActivityJson = activity == null ? null : "{\"StringValue\":\"" + activity + "\"}",
                Action = ActionType.Timeslip
            };
        }
    }
}
