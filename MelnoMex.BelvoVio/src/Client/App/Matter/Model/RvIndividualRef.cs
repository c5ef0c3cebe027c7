/*
 * Adds an individual's first and last name to the name-reference data in RvNameRef; one
 * constructor sets only the names, while the others pass key and reference data to the base.
 */
namespace MelnoMex.BelvoVio.Client.App.Matter.Model
{
    public class RvIndividualRef : RvNameRef
    {
        public string FirstName { get; private set; }
        public string LastName { get; private set; }

        public RvIndividualRef()
        {
        }

        /// <summary>
        /// Only the names are set here, so the base fields come from RvNameRef's parameterless
        /// constructor.
        /// </summary>
        public RvIndividualRef(string firstName, string lastName)
        {
            FirstName = firstName;
            LastName = lastName;
        }

        /// <summary>
        /// This and the following constructors leave FirstName and LastName null.
        /// </summary>
        public RvIndividualRef(string nameKey, int matterNameKey)
            : base(nameKey, matterNameKey)
        {
        }

        public RvIndividualRef(string nameKey) : base(nameKey)
        {
        }

        public RvIndividualRef(string nameKey, string type, string reference, int matterNameKey, float? sortOrder)
            : base(nameKey, type, reference, matterNameKey, sortOrder)
        {
        }
    }
}
