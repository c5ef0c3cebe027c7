using System;
using System.Windows.Input;

namespace MelnoMex.Common.Client.Reactions.Commanding
{
    /// <summary>
    /// An always-executable command that runs an action with the command parameter.
    /// </summary>
    public class ActionCommand : ICommand
    {
        private readonly Action<object> _execute;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public ActionCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
