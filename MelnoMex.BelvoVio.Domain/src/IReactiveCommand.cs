using System;
using System.Reactive.Subjects;
using System.Windows.Input;

namespace MelnoMex.BelvoVio.Domain
{
    /*
 * Since this cannot use a reference to BelvoVio Interface ;.Enabled, the reactive extentions
 * form of it will use these simple commands instead.
 */
    public interface IReactiveCommand : ICommand, IDisposable
    {
        /// <summary>
        /// Reactive form of ICommand.CanExecute, so bindings can follow changes instead of polling.
        /// </summary>
        IObservable<bool> CanExecuteObservable { get; }
        /// <summary>
        /// True while a run is in progress, so callers can block re-entry.
        /// </summary>
        IObservable<bool> IsExecuting { get; }
    }
}
