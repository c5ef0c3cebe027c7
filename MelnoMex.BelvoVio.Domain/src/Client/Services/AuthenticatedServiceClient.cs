using MelnoMex.Common.Client.Logging;
using MelnoMex.Interfaces.Client.Http;

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// Base of clients of the firm's services that call as the signed-in user.
    /// </summary>
    public abstract class AuthenticatedServiceClient : ReportsStatus
    {
        protected AuthenticatedServiceClient(IHttpConnection connection)
        {
            Connection = connection;
        }

        protected IHttpConnection Connection { get; private set; }
    }
}
