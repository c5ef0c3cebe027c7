/*
 * Implements IEncryptStuff as an identity: Encrypt and Decrypt both return the input string
 * unchanged.
 */
using MelnoMex.Interfaces.Client.Services;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    public class NoOpEncryptionService : IEncryptStuff
    {
        public string Encrypt(string stuff)
        {
            return stuff;
        }

        public string Decrypt(string stuff)
        {
            return stuff;
        }
    }
}
