/*
 * Domain event for a user granted access to a matter, adding an internal flag and role names to
 * the tenant, file number and username passed to the base event.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Matter.Events
{
    public class MatterAccessGrantedForUser : MelnoMex.BelvoVio.Domain.Events.MatterUserDomainEvent
    {
         public bool IsInternal {get;set;}
         public string[] Roles {get;set;}
         
         /// <summary>
         /// Passes null for all three base values; IsInternal stays false and Roles null until set.
         /// </summary>
         public MatterAccessGrantedForUser():base(null,null,null)
         {
         }
         public MatterAccessGrantedForUser(string tenant,string fileNumber, string username):base(tenant,fileNumber, username)
         {
         }
         public MatterAccessGrantedForUser(string tenant,string fileNumber, string username, bool isInternal):this(tenant, fileNumber, username)
         {
             IsInternal=isInternal;
         }
         public MatterAccessGrantedForUser(string tenant,string fileNumber, string username, bool isInternal, string[] roles):this(tenant,fileNumber, username, isInternal)
         {
             Roles = roles;
         }
     }
}
