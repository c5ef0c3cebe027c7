namespace MelnoMex.Interfaces.Client.Data
{
    /// <summary>
    /// One row read from a store: the value of each column by name (null when absent).
    /// </summary>
    public interface IRecord
    {
        object this[string column] { get; }
    }
}
