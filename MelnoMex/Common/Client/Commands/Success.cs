using System;

namespace MelnoMex.Common.Client.Commands
{
    /// <summary>
    /// The result of a command that worked.
    /// </summary>
    public class Success<T>
    {
        public T Result { get; private set; }

        public Exception Error { get { return null; } }

        public bool WasSuccessful { get { return true; } }

        public Success(T result)
        {
            Result = result;
        }
    }
}
