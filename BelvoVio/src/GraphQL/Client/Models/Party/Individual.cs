/*
 * Full model of a person party: name parts, date of birth and display name, layered on Party. Its
 * PartyType override returns Individual, is getter-only, and is marked IgnoreInGraphQL, so no
 * assignment or received value can change it.
 */
using System;
using BelvoVio.GraphQL.Client.Query.Generic;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public class Individual : Party, IIndividual
    {
        public string Title { get; set; }

        public string Salutation { get; set; }

        public string Initials { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public string DisplayName { get; set; }

        [IgnoreInGraphQL]
        public override PartyType PartyType => PartyType.Individual;
    }
}
