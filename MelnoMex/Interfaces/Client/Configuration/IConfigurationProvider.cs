namespace MelnoMex.Interfaces.Client.Configuration
{
    /// <summary>
    /// A store of named settings as text; Get gives null for a name never set.
    /// </summary>
    public interface IConfigurationProvider
    {
        string Get(string name);

        void Set(string name, string value);
    }
}
