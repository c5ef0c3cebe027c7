using MelnoMex.Interfaces.Client.Configuration;
using MelnoMex.Common.Client.Configuration;

 

namespace MelnoMex.BelvoVio.Domain.Client.Services
{
    /// <summary>
    /// Keeps the base encryption and security mode; only population differs.
    /// </summary>
    public class AppBelvoVioServiceHostConfiguration:BelvoVioServiceConfiguration
    {
        public AppBelvoVioServiceHostConfiguration(MelnoMex.Interfaces.Client.Services.IEncryptStuff encryption, MelnoMex.Interfaces.Client.Configuration.ISecurityMode securityMode, IConfigurationProvider provider):base(encryption,securityMode,provider)
        {
        }

        /// <summary>
        /// The base implementation is never called, so this override loads nothing.
        /// </summary>
        public override void PopulateConfiguration()
        {
            //do nothing. no need to populate the configuration as we have an intrisic
            //knowledge of what is in this configuration

        }
    }
}
