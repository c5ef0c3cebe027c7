/*
 * Holds the parts of a person's or company's name; which constructor is used decides which parts
 * are filled. The single-string constructor puts a company name in LastName and leaves every other
 * part null. ChangeName rewrites only the first and last names and leaves title, salutation,
 * initials and middle name as they were.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    using global::MelnoMex.BelvoVio.Client.App.Matter.Auto;
    using global::MelnoMex.BelvoVio.Interfaces.Data.Model;

    public class RvName : IRvdName, IRvName
    {
        public string Title { get; private set; }
        
        public string Salutation { get; private set; }
        
        public string Initials { get; private set; }
        
        public string FirstName { get; private set; }
        
        public string MiddleName { get; private set; }
        
        public string LastName { get; private set; }

        public RvName() { }

        public RvName(string title, string salutation, string initials, string firstName, string middleName, string lastName)
        {
            Title = title;
            Salutation = salutation;
            Initials = initials;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
        }

        /// <summary>
        /// Title, salutation, initials and middle name stay null with this constructor.
        /// </summary>
        public RvName(string firstName, string lastName)
        {
            FirstName = firstName;
            LastName = lastName;
        }

        public RvName(string companyName)
        {
            LastName = companyName;
        }

        /// <summary>
        /// Any part not passed here keeps its earlier value.
        /// </summary>
        public void ChangeName(string firstName, string lastName)
        {
            FirstName = firstName;
            LastName = lastName;
        }
    }
}
