/*
 * Defines a mutation that sends a new lead's contact and enquiry details and receives a
 * LeadResponse in CreateLead. The fourteen constructor arguments are copied into Variables and
 * registered through AddVariables. The caller supplies the lead GUID as a string, and nothing here
 * generates or checks it.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using System;
    using BelvoVio.GraphQL.Client.Models.Lead;
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class CreateLeadMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public LeadResponse CreateLead { get; set; }

        /// <summary>
        /// Parameterless form for the new() constraint in GraphClient and for empty error results.
        /// </summary>
        public CreateLeadMutation()
        {
        }

        /// <summary>
        /// Thirteen arguments are strings, so positional mistakes compile silently. Office comes
        /// after areaOfLaw here, while the property list declares Office before Source.
        /// </summary>
        public CreateLeadMutation(string firstName, string lastName, string email, DateTime initialEnquiryDate,
            string phone, string mobile, string source, string sourceNotes, string organisation,
            string positionAtOrganisation, string natureOfEnquiry, string areaOfLaw, string office, string leadGuid)
        {
            var variables = new Variables(firstName, lastName, email, initialEnquiryDate, phone, mobile, source,
                sourceNotes, organisation, positionAtOrganisation, natureOfEnquiry, areaOfLaw, office, leadGuid);
            AddVariables(variables);
        }

        public new class Variables : GenericParams
        {
            public Variables(string firstName, string lastName, string email, DateTime initialEnquiryDate,
                string phone, string mobile, string source, string sourceNotes, string organisation,
                string positionAtOrganisation, string natureOfEnquiry, string areaOfLaw, string office, string leadGuid)
            {
                FirstName = firstName;
                LastName = lastName;
                Email = email;
                InitialEnquiryDate = initialEnquiryDate;
                Phone = phone;
                Mobile = mobile;
                Source = source;
                SourceNotes = sourceNotes;
                Organisation = organisation;
                PositionAtOrganisation = positionAtOrganisation;
                NatureOfEnquiry = natureOfEnquiry;
                AreaOfLaw = areaOfLaw;
                Office = office;
                LeadGuid = leadGuid;
            }


            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Email { get; set; }
            /// <summary>
            /// InitialEnquiryDate is the only non-string variable and, being a non-nullable
            /// DateTime, is always sent.
            /// </summary>
            public DateTime InitialEnquiryDate { get; set; }
            public string Phone { get; set; }
            public string Mobile { get; set; }
            public string Office { get; set; }
            public string Source { get; set; }
            public string SourceNotes { get; set; }
            public string Organisation { get; set; }
            public string PositionAtOrganisation { get; set; }
            public string NatureOfEnquiry { get; set; }
            public string AreaOfLaw { get; set; }
            public string LeadGuid { get; set; }
        }


    }
}
