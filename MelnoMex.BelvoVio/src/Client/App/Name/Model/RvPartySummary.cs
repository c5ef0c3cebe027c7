/*
 * A party search row whose FormattedName builds a "Last, First Middle" display string, and whose
 * PartyType maps the stored integer EntityType onto the EntityName enum.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;

namespace MelnoMex.BelvoVio.Client.App.Name.Model
{
    public class RvPartySummary
    {
        public enum EntityName
        {
            IndividualContactForOrganisation = 1,
            OrganisationClient = 2,
            OrganisationContact = 3,
            IndividualContact = 4,
            IndividualClient = 5
        }

        /// <summary>
        /// Every setter except LastName's is private, so only LastName can be changed from outside
        /// once the object is built.
        /// </summary>
        [Key]
        public int ID { get; private set; }
        public string FirstName { get; private set; }

        public string MiddleName { get; private set; }

        public string LastName { get; set; }

        public string City { get; private set; }

        public string State { get; private set; }

        public string Country { get; private set; }

        public int EntityType { get; private set; }

        /// <summary>
        /// The cast does not check its input, so an EntityType outside 1 to 5, such as 0, yields an
        /// unnamed enum value instead of an error.
        /// </summary>
        public EntityName PartyType { get { return (EntityName)EntityType; } }

        public string FormattedName
        {
            get
            {
                // Puts a space before MiddleName only when it is not blank, so FirstName "Ann"
                // with MiddleName "Marie" gives "Ann Marie", and with a blank middle name gives
                // "Ann".
                var firstName = "{0}{1}".FormatWith(FirstName,
                    !MiddleName.IsNullOrWhitespace() ? " {0}".FormatWith(MiddleName) : "");

                var lastName = new List<String>
                {
                    LastName
                };

                // When the first part is blank it is left out, so the result is just LastName with
                // no trailing comma.
                if (!firstName.IsNullOrWhitespace())
                {
                    lastName.Add(firstName);
                }
              
                // With LastName "Lee" the result is "Lee, Ann Marie"; string.Join treats a null
                // LastName as empty, which gives ", Ann Marie".
                return string.Join(", ", lastName);
            }
        }
    }
}
