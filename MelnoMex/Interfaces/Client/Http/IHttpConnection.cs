using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelnoMex.Interfaces.Client.Http
{
    /// <summary>
    /// Makes calls over one HttpClient; a call's response is published once, then completes.
    /// </summary>
    public interface IHttpConnection
    {
        IObservable<HttpResponseMessage> Call(Func<HttpClient, Task<HttpResponseMessage>> call);
    }
}
