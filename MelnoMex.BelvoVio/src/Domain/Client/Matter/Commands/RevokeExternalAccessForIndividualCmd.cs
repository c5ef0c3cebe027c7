/*
 * Command naming a person by first and last name for a tenant's matter file number, with a bool
 * result. The parameterless constructor leaves all four values null.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Matter.Commands
{
    public class RevokeExternalAccessForIndividualCmd : MatterCmd<bool>
    {
        public string FirstName { get; private set; }
        public string LastName { get; private set; }

        public RevokeExternalAccessForIndividualCmd() : base(null, null)
        {
        }

        public RevokeExternalAccessForIndividualCmd(string tenant, string fileNumber, string firstName, string lastName) : base(tenant, fileNumber)
        {
            FirstName = firstName;
            LastName = lastName;
        }
    }
}
