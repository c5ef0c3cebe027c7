using MelnoMex.Interfaces.Client.Configuration;

namespace MelnoMex.Common.Client.Configuration
{
    /// <summary>
    /// The security mode in force for a shipped app: services are reached over https.
    /// </summary>
    public class ActiveSecurityMode : ISecurityMode
    {
        public bool IsSecure { get { return true; } }
    }
}
