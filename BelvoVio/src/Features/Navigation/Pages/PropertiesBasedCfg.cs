using System;
using Newtonsoft.Json;

namespace BelvoVio.Features.Navigation.Pages
{
    /// <summary>
    /// A page cfg carried in a URL as its public properties: UrlEncode writes them, FromUrl reads
    /// them back into a new cfg of the same type.
    /// </summary>
    public class PropertiesBasedCfg : ICfgFromUrl
    {
        public string UrlEncode()
        {
            return Uri.EscapeDataString(JsonConvert.SerializeObject(this));
        }

        public object FromUrl(string urlEncodedCfg)
        {
            return JsonConvert.DeserializeObject(Uri.UnescapeDataString(urlEncodedCfg), GetType());
        }
    }
}
