using System;

namespace MelnoMex.Interfaces
{
    /// <summary>
    /// How events travelling through a backing channel reach their subscribers (for example on
    /// which scheduler, or in which order).
    /// </summary>
    public interface IDeliveryScheme<T>
    {
        IObservable<T> Deliver(IObservable<T> events);
    }
}
