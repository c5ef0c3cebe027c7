using System;

namespace MelnoMex.Common.Client.Commands
{
    /// <summary>
    /// The result of a command that failed: the error, and whatever result value it had.
    /// </summary>
    public class Failure<T>
    {
        public T Result { get; private set; }

        public Exception Error { get; private set; }

        public bool WasSuccessful { get { return false; } }

        public Failure(T result, Exception error)
        {
            Result = result;
            Error = error;
        }
    }
}
