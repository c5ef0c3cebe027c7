/*
 * Adds a matter file number to the tenant-scoped event base; constructors set it with or without a
 * tenant, and AssignFileNumber sets it later from outside the class hierarchy.
 */
namespace MelnoMex.BelvoVio.Domain.Events
{
    public class MatterDomainEvent : TenantDomainEvent
    {
        public string FileNumber { get; protected set; }
        public MatterDomainEvent()
        {
        }

        public MatterDomainEvent(string tenant, string fileNumber)
        {
            this.Tenant = tenant;
            this.FileNumber = fileNumber;
        }

        public MatterDomainEvent(string fileNumber) : this(null, fileNumber)
        {
        }

        public void AssignFileNumber(string fileNumber)
        {
            this.FileNumber = fileNumber;
        }
    }
}
