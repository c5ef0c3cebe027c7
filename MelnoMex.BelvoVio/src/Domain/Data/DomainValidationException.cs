/*
 * An exception for failed domain validation whose message is built from a format string and its
 * string arguments through FormatWith.
 */
using System;

namespace MelnoMex.BelvoVio.Domain.Data
{
    public class DomainValidationException : Exception
    {
        public DomainValidationException()
        {
            
        }
        public DomainValidationException(string message, params string[] args)
            : base(message.FormatWith(args))
        {
            
        }
    }
}
