using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    /// <summary>
    /// Synchronised name of a person or organisation; field changes reach it through
    /// EntityChanges.ApplyChanges.
    /// </summary>
    public interface IRvdName : IRvName
    {
        void ChangeName(string firstName, string lastName);
    }
}
