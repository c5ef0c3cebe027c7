using System;
using System.Reflection;

namespace MelnoMex.Common.Client.Commands
{
    /// <summary>
    /// Hands a request to its handler: the handler type is Handles() closed over the request's
    /// type and the result type, obtained from the factory, and its Handle method is called with
    /// the request.
    /// </summary>
    public abstract class Mediator
    {
        private readonly SingleInstanceFactory _factory;

        protected Mediator(SingleInstanceFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The open generic handler type, e.g. IHandler&lt;,&gt;.
        /// </summary>
        public abstract Type Handles();

        public TResult Send<TResult>(object request, Type resultType)
        {
            var handlerType = Handles().MakeGenericType(request.GetType(), resultType);
            var handler = _factory(handlerType);
            if (handler == null) throw new InvalidOperationException("No handler for {0}".FormatWith(request.GetType().Name));

            try
            {
                return (TResult)handlerType.GetMethod("Handle").Invoke(handler, new[] { request });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
