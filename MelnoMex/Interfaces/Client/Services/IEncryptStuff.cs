namespace MelnoMex.Interfaces.Client.Services
{
    /// <summary>
    /// Protects values stored on the device, such as a saved password.
    /// </summary>
    public interface IEncryptStuff
    {
        string Encrypt(string stuff);

        string Decrypt(string stuff);
    }
}
