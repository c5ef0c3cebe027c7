using System;
using System.Reactive.Linq;
using System.Windows.Input;

namespace MelnoMex.Common.Client.Reactions.Commanding
{
    /// <summary>
    /// Wraps a command so that CanExecute is the latest value of canExecute (true until the first
    /// value arrives). CanExecute is what a button shows; Execute called directly still runs,
    /// so what it runs must make its own checks.
    /// </summary>
    public class RxnCommand : IRxnCommand
    {
        private readonly ICommand _inner;
        private readonly IDisposable _canExecuteSubscription;
        private bool _canExecute = true;

        public event EventHandler CanExecuteChanged;

        public RxnCommand(ICommand inner, IObservable<bool> canExecute)
        {
            _inner = inner;
            _canExecuteSubscription = (canExecute ?? Observable.Return(true))
                .DistinctUntilChanged()
                .Subscribe(can =>
                {
                    _canExecute = can;
                    CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                });
        }

        public static RxnCommand Create(Action<object> execute, IObservable<bool> canExecute = null)
        {
            return new RxnCommand(execute.ToCommand(), canExecute);
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute && _inner.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _inner.Execute(parameter);
        }

        public void Dispose()
        {
            _canExecuteSubscription.Dispose();
        }
    }
}
