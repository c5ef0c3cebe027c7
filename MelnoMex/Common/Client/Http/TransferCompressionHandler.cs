using System.Net;
using System.Net.Http;

namespace MelnoMex.Common.Client.Http
{
    /// <summary>
    /// Asks for gzip or deflate responses and unpacks them.
    /// </summary>
    public class TransferCompressionHandler : HttpClientHandler
    {
        public TransferCompressionHandler()
        {
            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        }
    }
}
