namespace MelnoMex.BelvoVio.Client
{
    /// <summary>
    /// An entity that can say what its key is.
    /// </summary>
    public interface IIdentifiable<T>
    {
        T GetId();
    }
}
