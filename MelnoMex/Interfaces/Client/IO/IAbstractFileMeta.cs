namespace MelnoMex.Interfaces.Client.IO
{
    /// <summary>
    /// A file as the app describes it, wherever it is stored.
    /// </summary>
    public interface IAbstractFileMeta
    {
        string Name { get; }

        string Fullname { get; }
    }
}
