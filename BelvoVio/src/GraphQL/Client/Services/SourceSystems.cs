using BelvoVio.Common;

namespace BelvoVio.GraphQL.Client.Services
{
    /// <summary>
    /// Source system numbers as the int "SourceSystem" setting holds them.
    /// </summary>
    public static class SourceSystems
    {
        public const int VU_INFINITY = (int)SourceSystem.Infinity;
    }
}
