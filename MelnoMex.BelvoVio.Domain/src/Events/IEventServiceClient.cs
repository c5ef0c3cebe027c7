/*
 * Publishes a batch of events and returns a Unit-valued observable for the operation.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.BelvoVio.Domain.Events
{
	public interface IEventServiceClient
	{
        IObservable<Unit> Publish(IEnumerable<IEvent> events);
	}
}
