// Stand-in for PCLCrypto (not served by any registry): only the members the app calls, hashing
// with System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    public static class WinRTCrypto
    {
        public static IHashAlgorithmProviderFactory HashAlgorithmProvider { get; } = new HashAlgorithmProviderFactory();

        public static ICryptographicBuffer CryptographicBuffer { get; } = new Base64Buffer();

        private class HashAlgorithmProviderFactory : IHashAlgorithmProviderFactory
        {
            public IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm)
            {
                switch (algorithm)
                {
                    case HashAlgorithm.Md5:
                        return new HashProvider(MD5.HashData);
                    default:
                        throw new NotSupportedException(algorithm.ToString());
                }
            }
        }

        private class HashProvider : IHashAlgorithmProvider
        {
            private readonly Func<byte[], byte[]> _hash;

            public HashProvider(Func<byte[], byte[]> hash)
            {
                _hash = hash;
            }

            public byte[] HashData(byte[] data) => _hash(data);
        }

        private class Base64Buffer : ICryptographicBuffer
        {
            public string EncodeToBase64String(byte[] buffer) => Convert.ToBase64String(buffer);
        }
    }

    public interface IHashAlgorithmProviderFactory
    {
        IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm);
    }

    public interface IHashAlgorithmProvider
    {
        byte[] HashData(byte[] data);
    }

    public interface ICryptographicBuffer
    {
        string EncodeToBase64String(byte[] buffer);
    }

    public enum HashAlgorithm
    {
        /// <summary>
        /// Only Md5 is defined in this stub, whereas PCLCrypto's HashAlgorithm also lists Sha1,
        /// Sha256, Sha384 and Sha512.
        /// </summary>
        Md5
    }
}
