/*
 * A matter event that also names a user. ForUser replaces the user name freely, and
 * HasUserSpecified treats a blank or whitespace name as unset.
 */
namespace MelnoMex.BelvoVio.Domain.Events
{
    public class MatterUserDomainEvent : MatterDomainEvent
    {
        public string UserName { get; protected set; }

        public MatterUserDomainEvent() { }

        public MatterUserDomainEvent(string tenant, string fileNumber, string userName)
            : base(tenant, fileNumber)
        {
            UserName = userName;
        }

        public bool HasUserSpecified()
        {
            return !string.IsNullOrWhiteSpace(UserName);
        }

        public void ForUser(string userName)
        {
            UserName = userName;
        }
    }
}
