/*
 * A configuration that encodes itself as a URL string and rebuilds an object from one.
 */
namespace BelvoVio.Features.Navigation.Pages
{
    public interface ICfgFromUrl
    {
        string UrlEncode();

        object FromUrl(string urlEncodedCfg);
    }
}
