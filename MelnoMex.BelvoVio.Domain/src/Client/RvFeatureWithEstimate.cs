/*
 * Applies a command's effects to an entity straight away while the command's real request runs,
 * and undoes those effects through the returned handle. Events the entity publishes during apply
 * are collected, so that disposing the handle, or a failed request, passes each one to UnApply.
 */
namespace MelnoMex.BelvoVio.Domain.Client
{
    using MelnoMex.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using MelnoMex.BelvoVio.Client.Commands;
    using MelnoMex.BelvoVio.Domain.Events;
    public class RvFeatureWithEstimate : RvFeature
    {
        public IDisposable Estimate<TC, TR, TCE>(TC cmd, TCE entity, Action<TC, TCE> apply, Func<TC, IObservable<TR>> getter, Action<ITenantDomainEvent> applySideEffects)
            where TCE : RvFeature
        {

            var sideEffectCache = new List<ITenantDomainEvent>();

            var cancellation = new CompositeDisposable();

			// Cancel the actual get on disposal
			IObservable<TR> runCmd = getter(cmd);

            // Subscribing before apply ensures that events raised by apply are captured. Because
            // Output replays its last event, the cache also receives the entity's most recent
            // earlier event.
            var sideEffectSub = entity.Output.Subscribe(e => sideEffectCache.Add(e));

            apply(cmd, entity);
            
            // Revert on unsubscription
            var reverter = new DisposableAction(() => sideEffectCache.ToArray().ForEach(sideEffect=> entity.UnApply(sideEffect)));
            cancellation.Add(reverter);
            cancellation.Add(sideEffectSub);
            cancellation.Add(new DisposableAction(OnWorkCompleted));

            cancellation.Add(DoWork(() => runCmd).Subscribe(
                                           result =>
                                           {
											   // On success only the capture stops. The reverter
											   // stays in the handle, so disposing it later still
											   // unapplies the cached events.
											   sideEffectSub.Dispose();
                                           }
                                           ,
											error =>
                                               {
												   // Disposing first reverts the cached events and
												   // lowers IsWorking, and only then is the error
												   // published on Errors.
												   cancellation.Dispose();
                                                   OnError(error);
                                               },
                                               OnWorkCompleted));
            return cancellation;
        }
    }

}
