/*
 * Holds the exception that domain commands raise and the success result they return, along with
 * any events the command produced.
 */
using System;
using MelnoMex.Interfaces.Client.Commands;
using MelnoMex.Interfaces.Client.Events;
using MelnoMex.Common.Client.Commands;

namespace MelnoMex.BelvoVio.Domain.Data.Commands
{
    public class DomainCommandException : Exception
    {

        public string DomainMessage { get; set; }

        /// <summary>
        /// The base message puts the command's type name ahead of the formatted text, while
        /// DomainMessage keeps only the formatted text.
        /// </summary>
        public DomainCommandException(IDomainCommand command, string message, params object[] args)
            : base("{0}: {1}".FormatWith(command.GetType().Name, message.FormatWith(args)))
        {
            DomainMessage = message.FormatWith(args);
        }

        public DomainCommandException(string message, params object[] args)
            : base(message.FormatWith(args))
        {
            DomainMessage = message.FormatWith(args);
        }
    }


    public class CommandSuccess<T> : Success<T>, IDomainCommandResult<T>
    {

        public IEvent[] SideEffects { get; private set; }


        public CommandSuccess(T result, IEvent[] sideEffects = null)
            : base(result)
        {
            // A missing side-effect list becomes an empty array, so SideEffects is never null.
            SideEffects = sideEffects ?? new IEvent[0];
        }
    }
}
