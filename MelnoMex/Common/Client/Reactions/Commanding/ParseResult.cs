namespace MelnoMex.Common.Client.Reactions.Commanding
{
    /// <summary>
    /// The outcome of parsing user input: whether it parsed, and the value when it did.
    /// </summary>
    public class ParseResult<T>
    {
        public bool Success { get; private set; }
        public T Result { get; private set; }

        public ParseResult(bool success, T result)
        {
            Success = success;
            Result = result;
        }
    }
}
