/*
 * Supplies the logo image and display name used for an app's branding.
 */
using Xamarin.Forms;

namespace BelvoVio.Features.Branding
{
    public interface IAppBrand
    {
        ImageSource Logo { get; }
        string AppName { get; }
    }
}
