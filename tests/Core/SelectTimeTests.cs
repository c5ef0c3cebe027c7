using Autofac;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Settings;
using MelnoMex.Common.Client.Events;
using MelnoMex.Common.Client.Reactions;
using MelnoMex.Interfaces.Client.Events;
using Xamarin.Forms;
using Xunit;

namespace BelvoVio.Tests.Core
{
    // The time picker publishes what the user taps and reacts to it through the event manager.
    public class SelectTimeTests
    {
        [Fact]
        public void A_quick_minute_goes_round_the_event_manager_and_shows_in_minutes_and_units()
        {
            Forms.Init(Forms.Context, null); // keeps the context an app started earlier in this run still reads
            var cb = new ContainerBuilder();
            cb.RegisterType<EventManager<IEvent>>().AsSelf().AsImplementedInterfaces().SingleInstance();
            cb.RegisterModule<ReactionsModule>();
            cb.RegisterInstance(new AppController(new ConfigurationProvider()));
            cb.Register(c => new SelectTimePageModel(c.Resolve<AppController>(), null));

            using (var app = cb.Build())
            {
                var page = app.Resolve<SelectTimePageModel>();
                page.Configure(new SelectTimePageModel.Cfg());
                using (page.Show())
                {
                    page.QuickMinuteCommand.Execute(1);

                    // One minute is one unit at the default 10 units an hour; both read singular.
                    Assert.Equal("1 minute", page.TotalTimeLabelText);
                    Assert.Equal("1 unit", page.TotalUnitsLabelText);
                    Assert.Equal("00:01", page.TimeText);
                }
            }
        }
    }
}
