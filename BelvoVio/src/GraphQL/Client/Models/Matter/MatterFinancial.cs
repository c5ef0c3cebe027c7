using System;
using BelvoVio.GraphQL.Client.Models.Party;

namespace BelvoVio.GraphQL.Client.Models.Matter
{
    /// <summary>
    /// A party's money fields plus the matter's cost agreement date and billing method.
    /// </summary>
    public class MatterFinancial : Financial
    {
        public DateTime? CostAgreementReceived { get; set; }

        public string BillingMethod { get; set; }
    }
}
