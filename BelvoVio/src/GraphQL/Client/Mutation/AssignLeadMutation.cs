/*
 * Defines a mutation that sends lead assignment details and receives a LeadResponse in
 * AssignStaffToLead.
 */
namespace BelvoVio.GraphQL.Client.Mutation
{
    using System;
    using BelvoVio.GraphQL.Client.Models.Lead;
    using BelvoVio.GraphQL.Client.Query.Generic;

    public class AssignLeadMutation : GraphMutation
    {
        [GraphVariables(typeof(Variables))]
        public LeadResponse AssignStaffToLead { get; set; }

        public AssignLeadMutation()
        {
        }

        public AssignLeadMutation(string leadGuid, string assignedTo, string assignedBy, DateTime followUpDueDate)
        {
            // DateAssigned is not a constructor argument. It is stamped with the device's local
            // time when this object is built, not when it is sent, so an object built early and
            // sent later carries the earlier time.
            var variables = new Variables(leadGuid, assignedTo, assignedBy, DateTime.Now, followUpDueDate);
            AddVariables(variables);
        }

        public new class Variables : GenericParams
        {


            /// <summary>
            /// Taking dateAssigned explicitly lets Variables hold any date, unlike the outer
            /// constructor.
            /// </summary>
            public Variables(string leadGuid, string assignedTo, string assignedBy, DateTime dateAssigned, DateTime followUpDueDate)
            {
                LeadGuid = leadGuid;
                AssignedTo = assignedTo;
                AssignedBy = assignedBy;
                DateAssigned = dateAssigned;
                FollowUpDueDate = followUpDueDate;
            }


            public string LeadGuid { get; set; }
            public string AssignedTo { get; set; }
            public string AssignedBy { get; set; }
            public DateTime DateAssigned { get; set; }
            public DateTime FollowUpDueDate { get; set; }

        }


    }
}
