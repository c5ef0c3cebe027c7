/*
 * Answers a ComposeEmail event by passing its recipients, subject and body to the injected email
 * composer.
 */
using System;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.BelvoVio.Domain;

namespace BelvoVio.Features.Email
{
    public class EmailOrchestrator : IEventProcessor<ComposeEmail>
    {
        private readonly IEmailComposer _composer;

        public EmailOrchestrator(IEmailComposer composer)
        {
            _composer = composer;
        }

        /// <summary>
        /// The returned observable is built from an action that only schedules the compose call;
        /// this code produces no event of its own.
        /// </summary>
        public IObservable<IEvent> Process(ComposeEmail @event) => RrObservable.Create<IEvent>(() =>
        {
            RxRvApp.UIScheduler.Run(() =>
            {
                // Runs on the UI scheduler and passes an empty second recipient list.
                _composer.Compose(@event.To, new string[] { }, @event.Subject, @event.Body);
            });
        });
    }
}
