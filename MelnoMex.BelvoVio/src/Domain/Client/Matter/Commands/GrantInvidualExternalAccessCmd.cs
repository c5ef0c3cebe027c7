/*
 * Command naming one person by first name, last name, email and an optional name key, for a
 * tenant's matter file number, with a bool result.
 */
namespace MelnoMex.BelvoVio.Domain.Client.Matter.Commands
{
    public class GrantInvidualExternalAccessCmd : MatterCmd<bool>
    {
        public string FirstName { get; private set; }
        public string LastName { get; private set; }
        public string Email { get; private set; }
        public string NameKey { get; private set; }
        
        /// <summary>
        /// Leaves the tenant, file number and every person field null.
        /// </summary>
        public GrantInvidualExternalAccessCmd() : base(null, null)
        {
        }

        /// <summary>
        /// The five-argument form passes a null name key to the full constructor.
        /// </summary>
        public GrantInvidualExternalAccessCmd(string tenant, string fileNumber, string firstName, string lastName, string email): this(tenant, fileNumber, firstName, lastName, email, null)
        {
        }

        /// <summary>
        /// All values are stored as given, with no checks on empty or null strings.
        /// </summary>
        public GrantInvidualExternalAccessCmd(string tenant, string fileNumber, string firstName, string lastName, string email, string nameKey) : base(tenant, fileNumber)
        {
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            NameKey = nameKey;
        }
    }
}
