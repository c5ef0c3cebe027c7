using System;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace BelvoVio.Tests.App
{
    // Smart suggestions: the app learns from the timeslips saved on the phone and, back on the
    // home page, offers a button for the ones recorded most.
    public class SmartSuggestionsTests : IDisposable
    {
        private readonly string _phoneData = Directory.CreateTempSubdirectory("belvovio-device").FullName;
        private readonly ServerStandIn _server = new ServerStandIn(Directory.CreateTempSubdirectory("belvovio-server").FullName);

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void Saving_a_timeslip_recorded_often_offers_a_button_for_it_back_on_the_home_page()
        {
            // Fourteen earlier saves of the seeded Brown draft (file 02403, Review of documents, 24
            // minutes), in the local database the app opens; the fifteenth reaches the threshold.
            var folder = Path.Combine(_phoneData, "com.belvovio.droid", "files");
            Directory.CreateDirectory(folder);
            using (var db = new SQLiteConnection(Path.Combine(folder, "BelvoVio.db3")))
            {
                db.CreateTable<UserActionInfo>();
                db.InsertAll(Enumerable.Range(0, 14).Select(_ => new UserActionInfo
                {
                    MatterJson = "{\"FileNumber\":\"02403\"}",
                    ActivityJson = "{\"StringValue\":\"Review of documents\"}",
                    Duration = TimeSpan.FromMinutes(24),
                    Action = ActionType.Timeslip
                }));
            }

            using (var device = new Device(_phoneData, _server.Url))
            {
                device.Send($"type {device.NumberOf("firm ID:")} acme");
                device.Send($"type {device.NumberOf("user ID:")} anne@acmelegal.example");
                device.Send($"type {device.NumberOf("password:")} Staff#2024");
                device.Send($"tap {device.NumberOf("[ Register ]")}");
                device.WaitFor("Drafts | 9");
                device.Send($"tap {device.NumberOf("Drafts | 9")}");
                device.Send($"tap {device.NumberOf("Brown - Divorce")}");
                device.Send("tap 1");
                device.Send($"tap {device.NumberOf("[ Yes ]")}");

                Assert.Contains("would you like to review it?", device.WaitFor("would you like to review it?"));
                var screen = device.Send($"tap {device.NumberOf("[ Yes ]")}");
                Assert.Contains("Activity | Review of documents", screen);
                Assert.Contains("Default Duration | 24 minutes", screen);
            }
        }
    }
}
