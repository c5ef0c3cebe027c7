using System;
using System.Reactive.Linq;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Interfaces.Client
{
    /// <summary>
    /// How a service command ended, tied (AsResultOf) to the command it answers.
    /// </summary>
    public class CommandResult : ICommandResult, IEvent
    {
        public Guid InResponseTo { get; private set; }

        public CmdResult Result { get; private set; }

        public string Message { get; private set; }

        public CommandResult(CmdResult result, string message = null)
        {
            Result = result;
            Message = message;
        }

        public static CommandResult Success(string message = null)
        {
            return new CommandResult(CmdResult.Valid, message);
        }

        public static CommandResult Failure(string message)
        {
            return new CommandResult(CmdResult.Invalid, message);
        }

        /// <summary>
        /// Ties this result to the command; a command without an id (not an IUniqueEvent)
        /// leaves InResponseTo empty.
        /// </summary>
        public CommandResult AsResultOf(object command)
        {
            var unique = command as IUniqueEvent;
            InResponseTo = unique == null ? Guid.Empty : unique.Id;
            return this;
        }

        public IObservable<CommandResult> ToObservable()
        {
            return Observable.Return(this);
        }
    }
}
