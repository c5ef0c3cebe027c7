/*
 * Stores the most recent EmailEvent and the local time it arrived, as one of the app's event
 * processors. Process(EmailEvent) sets EmailStartTime and keeps the event in WaitingForEmail.
 * Process(AppResumed) returns null and does nothing. The event system supplies a publish delegate
 * through ConfigurePublishFunc, which is kept in _publish.
 */
using System;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Events;
using BelvoVio.Features.Composition;
using static BelvoVio.Features.Composition.EventPublishingOsBridge;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.Features.BelvoVio_Mobile;
using BelvoVio.Features.Settings;
using BelvoVio.GraphQL.App;
using BelvoVio.GraphQL.Client.Models.Matter;
using BelvoVio.GraphQL.Client.Mutation;
using Xamarin.Forms;

namespace BelvoVio.Features.Authentication
{
    public class EmailOrchestrator : ReportsStatus, IEventProcessor<AppResumed>, IEventProcessor<EmailEvent>, IEventPublisher<IEvent>
    {
        private readonly INavigationService<IRxnPageModel> _nav;

        public EmailOrchestrator(INavigationService<IRxnPageModel> nav, AppController app)
        {
            _nav = nav;
            _app = app;
        }
        
        private Action<IEvent> _publish;

        private EmailEvent WaitingForEmail { get; set; }
        
        private DateTime EmailStartTime { get; set; }

        private AppController _app { get; set; }

        public IObservable<IEvent> Process(AppResumed @event)
        {
            return null;
        }

        public IObservable<IEvent> Process(EmailEvent @event)
        {
            // A second EmailEvent overwrites both the start time and the stored event, so only the
            // latest one is held.
            EmailStartTime = DateTime.Now;
            WaitingForEmail = @event;
            return null;
        }

        public void ConfigurePublishFunc(Action<IEvent> eventFunc)
        {
            _publish = eventFunc;
        }
    }
}
