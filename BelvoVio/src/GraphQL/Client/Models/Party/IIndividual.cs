/*
 * A party that is a person, with settable name parts, an optional birth date and a read-only
 * DisplayName.
 */
using System;

namespace BelvoVio.GraphQL.Client.Models.Party
{
    public interface IIndividual : IParty
    {
        string Title { get; set; }
        string Salutation { get; set; }
        string Initials { get; set; }
        string FirstName { get; set; }
        string MiddleName { get; set; }
        string LastName { get; set; }
        DateTime? DateOfBirth { get; set; }
        string DisplayName { get; }
    }
}
