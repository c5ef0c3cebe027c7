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
            Assert.False(OffersDefaultMatter(otherActions: 11));
        }

        private static bool OffersDefaultMatter(int otherActions)
        {
            Forms.Init(Forms.Context, null); // keeps the context an app started earlier in this run still reads
            if (Application.Current == null) Application.Current = new Application();
            LocalDb.Init(Path.Combine(Directory.CreateTempSubdirectory("belvovio-db").FullName, "BelvoVio.db3"));
            foreach (var file in Enumerable.Repeat("02401", 9).Concat(Enumerable.Repeat("02402", otherActions)))
                LocalDb.Db.InsertAsync(Action(file)).Wait();

            var published = new List<IEvent>();
            var smart = new SmartSettingsOrchestrator(new AppController(new ConfigurationProvider()), null, null, null);
            smart.ConfigiurePublishFunc(published.Add);
            smart.Process(new UserActionRecorded { ActionInfo = Action("02401") });
            smart.Process(new CheckForSmartSettings());

            return published.OfType<UserQuestion>().Any(q => q.Content.Contains("file: 02401"));
        }

        private static UserActionInfo Action(string fileNumber)
        {
            return new UserActionInfo { MatterJson = "{\"FileNumber\":\"" + fileNumber + "\"}", Action = ActionType.Timeslip };
        }
    }
}
