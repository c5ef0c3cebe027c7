/*
 * Party event recording an updated phone number and its type for an individual on a matter, built
 * from a name key alone, from full matter details with names, or from matter details with a name
 * key.
 */
using System;
using MelnoMex.BelvoVio.Interfaces.Data.Model;

namespace MelnoMex.BelvoVio.Interfaces.Data.Sync.Events
{
    public class PhoneNumberUpdatedForParty : IndividualAssociatedWithMatterEvent, IPartyEvent
    {
        public string Type { get; set; }
        public IRvPhoneNumber Phone { get; set; }

        public PhoneNumberUpdatedForParty()
        {
        }

        /// <summary>
        /// Key-only form: file number and both categories are passed as null.
        /// </summary>
        public PhoneNumberUpdatedForParty(string nameKey, string type, IRvPhoneNumber phone)
            : base(null, null, null, nameKey, 0, "")
        {
            Type = type;
            Phone = phone;
        }


        /// <summary>
        /// First and last names are sent in place of the name key used by the other two
        /// constructors.
        /// </summary>
        public PhoneNumberUpdatedForParty(string fileNumber, string relationshipCategory, string individualCategory, string firstName, string lastName, string type, IRvPhoneNumber phone)
            : base(fileNumber, relationshipCategory,individualCategory, firstName, lastName, 0, "")
        {
            Type = type;
            Phone = phone;
        }

        public PhoneNumberUpdatedForParty(string fileNumber, string relationshipCategory, string individualCategory, string nameKey,string type, IRvPhoneNumber phone)
            : base(fileNumber, relationshipCategory,individualCategory, nameKey, 0, "")
        {
            Type = type;
            Phone = phone;
        }
    }
}
