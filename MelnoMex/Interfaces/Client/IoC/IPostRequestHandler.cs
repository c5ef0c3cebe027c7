namespace MelnoMex.Interfaces.Client.IoC
{
    /// <summary>
    /// Looks at a request and the response it got, after the request has been handled.
    /// </summary>
    public interface IPostRequestHandler<TRequest, TResponse>
    {
        void Handle(TRequest request, TResponse response);
    }
}
