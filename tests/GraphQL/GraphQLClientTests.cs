/*
 * Compares the exact query and mutation text built for paging, enum, union and timeslip inputs,
 * including under a culture that writes decimals with a comma. A change to spacing or field order
 * in the builder shows up here as a mismatch.
 */
using System;
using System.Globalization;
using System.Threading;
using BelvoVio.GraphQL.Client.Mutation;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Xunit;

namespace BelvoVio.Tests.GraphQL
{
    // Every server read or write goes through the text GraphQLBuilder makes and the reply
    // GraphClient reads.
    public class GraphQLClientTests
    {
        [Fact]
        public void Paging_enum_and_union_queries_build_the_text_the_server_expects()
        {
            // The enum value goes out bare, without quotes, and the null third argument adds
            // nothing to the argument list.
            Assert.Equal("{ partySummaryList (typeFilter: Recent, first: 20, offset: 0){ recordCount parties { id firstName middleName lastName city state country entityType formattedName } } } ",
                GraphQLBuilder.ConstructStringFromQuery(new PartyListQuery(0, 20, null, FilterOptionsType.Recent)));

            Assert.Equal("{ partydetails (nameId: 42){ __typename ... on Individual { id messages { partyId firstName middleName lastName title enteredBy reference subject text textDate lastUpdate } } ... on Organisation { id messages { partyId firstName middleName lastName title enteredBy reference subject text textDate lastUpdate } } } } ",
                GraphQLBuilder.ConstructStringFromQuery(new PartyMessagesQuery(42)));
        }

        [Fact]
        public void Numbers_and_dates_go_out_invariantly_on_a_comma_decimal_device()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // German formatting would write 450.5 as "450,5", so a builder that followed the
            // thread's culture would produce a broken query.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var mutation = new AddNewTimeslipMutation(7, 3, "Drafting", null, new DateTime(2024, 3, 4, 0, 0, 0, DateTimeKind.Utc),
                    90, 32400, 37800, "", 15, 450.5m, false, 300);

                // The date goes out as UTC ISO text and the decimal with a point, whatever the
                // thread's culture.
                Assert.Equal("mutation { addNewTimeslip (matterId: 7, activityId: 3, activityString: \"Drafting\", itemDate: \"2024-03-04T00:00:00Z\", timeWorkedMinutes: 90, startTimeSeconds: 32400, endTimeSeconds: 37800, billingNote: \"\", timeUnits: 15, valueAmount: 450.5, shouldSubmit: false, chargeRate: 300){ success error } } ",
                    GraphQLBuilder.ConstructMutation(mutation));
            }
            finally
            {
                // Restoring the culture keeps later tests on this thread unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
