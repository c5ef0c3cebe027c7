/*
 * Runs lead-related GraphQL queries and mutations on the background scheduler and publishes every
 * successful result on the single LeadSubscription subject. Each public method schedules a work
 * item that calls GraphClient, waits for it and forwards the typed result. Subscribers tell
 * results apart by runtime type: UsersQuery, LeadOptionsQuery, CreateLeadMutation or
 * AssignLeadMutation. Errors go to the callback passed in, which AppController routes to its error
 * channel. Each call returns before its request runs.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;

namespace BelvoVio.GraphQL.App
{
    public class LeadController
    {
        private readonly IScheduler _scheduler;
        public Subject<IGraphObject> LeadSubscription;
        private readonly Action<GraphResult<IGraphObject>> _onErrorAction;

        public LeadController(IScheduler scheduler, Action<GraphResult<IGraphObject>> onErrorAction)
        {
            _scheduler = scheduler;
            _onErrorAction = onErrorAction;

            LeadSubscription = new Subject<IGraphObject>();
        }

        /// <summary>
        /// The filter goes into UsersQuery, whose user-list variables keep paging and the staff
        /// flag fixed and vary only by this text.
        /// </summary>
        public void GetUsers(string filter = "")
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(new UsersQuery(filter),
                    (UsersQuery result) => { LeadSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        public void GetLeadData()
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Query(new LeadOptionsQuery(),
                    (LeadOptionsQuery result) => { LeadSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        /// <summary>
        /// All arguments pass to CreateLeadMutation in the same order; leadGuid comes from the
        /// caller and is not generated here.
        /// </summary>
        public void SubmitLead(string firstName, string lastName, string email, DateTime initialEnquiryDate,
            string phone, string mobile, string source, string sourceNotes, string organisation,
            string positionAtOrganisation, string natureOfEnquiry, string areaOfLaw, string office, string leadGuid)
        {
            _scheduler.Schedule(() =>
            {
                GraphClient.Instance.Mutate(new CreateLeadMutation(firstName, lastName, email, initialEnquiryDate,
                        phone, mobile, source, sourceNotes, organisation, positionAtOrganisation,
                        natureOfEnquiry, areaOfLaw, office, leadGuid),
                    (CreateLeadMutation result) => { LeadSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }

        public void AssignLead(string assignedTo, string assignedBy, DateTime dueDate, string leadId)
        {
            _scheduler.Schedule(() =>
            {
                // The mutation takes leadId first, unlike this method's parameter order, so keep
                // the argument mapping in step when either signature changes.
                GraphClient.Instance.Mutate(
                    new AssignLeadMutation(leadId, assignedTo, assignedBy, dueDate),
                    (AssignLeadMutation result) => { LeadSubscription.OnNext(result); }, _onErrorAction).Wait();
            });
        }
    }
}
