/*
 * Domain event marking a user's access to a matter as revoked, adding no data beyond the tenant,
 * file number and username passed to its base.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterAccessRevokedForUser : MelnoMex.BelvoVio.Domain.Events.MatterUserDomainEvent
    {
        public MatterAccessRevokedForUser():base(null,null,null)
        {
        }
        public MatterAccessRevokedForUser(string tenant,string fileNumber, string username):base(tenant,fileNumber, username)
        {
        }
    }
}
