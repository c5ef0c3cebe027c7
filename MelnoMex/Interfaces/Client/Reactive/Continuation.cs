using BelvoVio.GraphQL.App;

namespace MelnoMex.Interfaces.Client.Reactive
{
    /// <summary>
    /// One page of a paged lookup: the records, and the token that asks for the next page.
    /// </summary>
    public class Continuation<T>
    {
        public T Records { get; set; }

        public ContinuationToken Token { get; set; }

        public Continuation()
        {
        }

        public Continuation(T records, ContinuationToken token)
        {
            Records = records;
            Token = token;
        }
    }
}
