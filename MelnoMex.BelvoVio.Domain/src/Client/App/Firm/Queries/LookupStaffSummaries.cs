/*
 * A user query for one page of staff summaries, answered as a Continuation of a RvStaffSummary
 * array. Filter narrows by name, and Continuation passes along a token that defaults to null.
 */
using BelvoVio.GraphQL.App;
using MelnoMex.Interfaces.Client.Reactive;
using MelnoMex.BelvoVio.Client.Querys;
using MelnoMex.BelvoVio.Domain.Client.App.Firm.Model;

namespace MelnoMex.BelvoVio.Domain.Client.App.Firm.Queries
{
    /// <summary>
    /// One page of the firm's staff whose names match Filter.
    /// </summary>
    public class LookupStaffSummaries : UserQry<Continuation<RvStaffSummary[]>>
    {
        public string Filter { get; set; }

        public ContinuationToken Continuation { get; set; }

        /// <summary>
        /// Both constructors pass null for the two base arguments. This one also leaves Filter and
        /// Continuation null.
        /// </summary>
        public LookupStaffSummaries() : base(null, null)
        {
        }

        public LookupStaffSummaries(string filter, ContinuationToken continuation = null) : base(null, null)
        {
            Filter = filter;
            Continuation = continuation;
        }
    }
}
