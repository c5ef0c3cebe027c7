using System;

namespace MelnoMex.Common.Client.Commands
{
    /// <summary>
    /// Gives the one instance of a service type (e.g. a container's Resolve).
    /// </summary>
    public delegate object SingleInstanceFactory(Type serviceType);
}
