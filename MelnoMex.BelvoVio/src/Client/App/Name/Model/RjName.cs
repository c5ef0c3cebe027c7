/*
 * Plain data shapes for a party record: RjName wraps lists of individuals and organisations, each
 * with its own contact lists, plus a matter count and client financials. RjStaffDetail extends
 * RjIndividual with qualifications, an active flag and experience rows. None of the lists has an
 * initializer, so a list that is never assigned stays null rather than empty.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Model;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelnoMex.BelvoVio.Client.App.Name.Model
{
    /// <summary>
    /// IsOrganisation is kept apart from the two lists, so a reader chooses between Individual and
    /// Organisation by that flag or by which list has entries.
    /// </summary>
    public class RjName
    {
        public int ID { get; set; }
        public bool IsOrganisation { get; set; }
        public bool IsClient { get; set; }
        public bool IsVIP { get; set; }
        public List<RjIndividual> Individual { get; set; }
        public List<RjOrganisation> Organisation { get; set; }
        public int MatterCount { get; set; }
        public RvMatterFinancial ClientFinancials { get; set; }
    }

    /// <summary>
    /// DateOfBirth is nullable, so an unknown birth date is null rather than DateTime.MinValue.
    /// </summary>
    public class RjIndividual
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public List<RjEmailAddress> EmailAddresses { get; set; }
        public List<RjPhoneNumber> PhoneNumbers { get; set; }
        public List<RjAddress> Addresses { get; set; }
    }

    /// <summary>
    /// Has the same fields as RjIndividual plus RelationshipDescription, but does not inherit from
    /// it, so a change to one class is not carried into the other.
    /// </summary>
    public class RjContact
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string RelationshipDescription { get; set; }

        public List<RjEmailAddress> EmailAddresses { get; set; }
        public List<RjPhoneNumber> PhoneNumbers { get; set; }
        public List<RjAddress> Addresses { get; set; }
    }

    public class RjOrganisation
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string ACN { get; set; }
        public string ABN { get; set; }
        public string OrganisationType { get; set; }
        public string BusinessType { get; set; }

        public List<RjEmailAddress> EmailAddresses { get; set; }
        public List<RjPhoneNumber> PhoneNumbers { get; set; }
        public List<RjAddress> Addresses { get; set; }
        /// <summary>
        /// Related people reuse RjIndividual, so each one carries its own email, phone and address
        /// lists.
        /// </summary>
        public List<RjIndividual> RelatedNames { get; set; }
    }

    /// <summary>
    /// One row per pairing of staff role and matter type, with a count and the latest date;
    /// RecentExperienceDate is not nullable, unlike the birth dates.
    /// </summary>
    public class RjExperience
    {
        public int StaffRoleID { get; set; }
        public String StaffRole { get; set; }

        public int MatterTypeID { get; set; }
        public String MatterType { get; set; }

        public int MatterCount { get; set; }
        public DateTime RecentExperienceDate { get; set; }
    }

    /// <summary>
    /// Inherits every RjIndividual field, so a staff detail carries a person's names and contacts
    /// as well as the staff-only data.
    /// </summary>
    public class RjStaffDetail : RjIndividual
    {
        public string Qualifications { get; set; }
        public bool IsActive { get; set; }

        public List<RjExperience> Experience { get; set; }
    }
}
