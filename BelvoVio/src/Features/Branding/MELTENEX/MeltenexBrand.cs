using Xamarin.Forms;

namespace BelvoVio.Features.Branding.MELTENEX
{
    /// <summary>
    /// Logo and app name shown for the MELTENEX brand.
    /// </summary>
    public class MeltenexBrand : IAppBrand
    {
        /// <summary>
        /// Embedded resource path; it must match the assembly's namespace and folder or the logo
        /// will not load.
        /// </summary>
        public ImageSource Logo => ImageSource.FromResource("BelvoVio.Features.Branding.MELTENEX.Resources.logo.png");
        public string AppName => "VALRONO";
    }
}
