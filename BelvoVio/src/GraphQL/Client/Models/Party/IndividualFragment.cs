/*
 * Three person shapes at different depths. IndividualFragment adds name fields to
 * PartyDetailsFragment, and IndividualDetailsFragment adds IsVip and Financials on top of that.
 * IndividualContactFragment keeps only display and name parts over the contact lists of
 * PartyContactFragment. None of them overrides PartyType, so the fragment branch returns the base
 * auto-property's default.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class IndividualFragment : PartyDetailsFragment
    {
        public string Title { get; set; }

        public string Salutation { get; set; }

        public string Initials { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public string DisplayName { get; set; }
    }

    public class IndividualDetailsFragment : IndividualFragment
    {
        public bool IsVip { get; set; }

        public Financial Financials { get; set; }
    }

    public class IndividualContactFragment : PartyContactFragment
    {
        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }
    }
}
