using System;

namespace MelnoMex.Core.Interfaces.Serialisation
{
    /// <summary>
    /// Turns objects into text and back.
    /// </summary>
    public interface ISerialisationService
    {
        string Serialise(object value);

        object Deserialise(string text, Type type);
    }
}
