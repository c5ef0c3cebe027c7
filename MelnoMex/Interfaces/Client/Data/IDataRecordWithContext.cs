namespace MelnoMex.Interfaces.Client.Data
{
    /// <summary>
    /// A row together with the name of the database it was read from.
    /// </summary>
    public interface IDataRecordWithContext
    {
        IRecord Data { get; }

        string Database { get; }
    }
}
