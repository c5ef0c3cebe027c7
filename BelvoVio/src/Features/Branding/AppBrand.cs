using Autofac.Core;
using BelvoVio.Features.Branding.BelvoVio;

namespace BelvoVio.Features.Branding
{
    /// <summary>
    /// Single place that selects which branding module the container loads.
    /// </summary>
    public static class AppBrand
    {
        /// <summary>
        /// This is the BelvoVio branding module, so the MELTENEX registrations take effect only if
        /// this field or the loaded module is changed.
        /// </summary>
        public static IModule Module = new BelvoVioBrandingModule();
    }
}
