using System;

/// <NOTES>
/// Since this cannot use a reference to BelvoVio Interface ;.Enabled, the reactive extentions
/// form of it will use these simple commands instead.
/// This, in turn, will be based off ICommand, which requires System.
/// </NOTES>

namespace MelnoMex.BelvoVio.Domain
{

    /// <summary>
    /// Command that also streams each result it produces to subscribers.
    /// </summary>
    public interface IReactiveCommand<T> : IObservable<T>, IReactiveCommand
    {
        /// <summary>
        /// Returns the result of this run only, as an observable.
        /// </summary>
        IObservable<T> ExecuteAsync(object parameter = null);
    }
}
