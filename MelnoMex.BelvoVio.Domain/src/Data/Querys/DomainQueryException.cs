/*
 * Exception whose message starts with the runtime type of the failing command or query. The
 * formatted detail follows after a colon.
 */
using System;
using MelnoMex.BelvoVio.Client.Querys;

namespace MelnoMex.BelvoVio.Domain.Data.Querys
{
    public class DomainQueryException : Exception
    {
        /// <summary>
        /// The message is built as "{0}: {1}". For a query of type Q with message "id {0}" and args
        /// 5, the text is "Q: id 5".
        /// </summary>
        public DomainQueryException(object command, string message, params object[] args)
            : base("{0}: {1}".FormatWith(command.GetType(), message.FormatWith(args)))
        {
        }

        /// <summary>
        /// Calls made with an IDomainQuery pick this more specific overload, which builds the same
        /// text.
        /// </summary>
        public DomainQueryException(IDomainQuery command, string message, params object[] args)
            : base("{0}: {1}".FormatWith(command.GetType(), message.FormatWith(args)))
        {
        }
    }
}
