/*
 * Drives the shared GraphQL client against a loopback HTTP listener that answers exactly one
 * request, to check how replies are split between the success and error callbacks. Serve points
 * the client at the listener, runs the call, captures the request body and then restores the
 * client's original URL. That swap changes the one shared instance, so these tests must not run
 * alongside others that use it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Query.Generic;
using BelvoVio.GraphQL.Client.Query.Result;
using Xunit;

namespace BelvoVio.Tests.GraphQL
{
    // How GraphClient turns the server's answer into onSuccess / onError, against a local listener.
    // GraphClient is one shared instance; tests that point it somewhere belong in this collection.
    [Collection("GraphClient")]
    public class GraphClientTests
    {
        [Fact]
        public void A_Not_Authenticated_error_reaches_onError_and_not_onSuccess_even_with_data()
        {
            var errors = new List<string>();
            var succeeded = false;

            // The reply holds both data and an authentication error; the error wins, so the
            // success callback must never run.
            Serve(HttpStatusCode.OK, "{\"data\":{\"appUser\":{\"name\":\"Ann\"}},\"errors\":[{\"message\":\"Not Authenticated\"}]}",
                () => GraphClient.Instance.Query(new AppUserQuery(), _ => succeeded = true, e => errors.AddRange(e.Errors.Select(x => x.Message))));

            Assert.Equal(new[] { "Not Authenticated" }, errors);
            Assert.False(succeeded);
        }

        [Fact]
        public void A_non_success_status_gives_its_reason_phrase_as_the_one_error()
        {
            GraphResult<IGraphObject> failure = null;

            // An empty body with a failing status, so the status's reason phrase becomes the only
            // error.
            Serve(HttpStatusCode.ServiceUnavailable, "",
                () => GraphClient.Instance.Query(new AppUserQuery(), _ => { }, e => failure = e));

            Assert.Equal("Service Unavailable", Assert.Single(failure.Errors).Message);
        }

        [Fact]
        public void A_partydetails_reply_fills_Individual_of_the_party_result()
        {
            PartyMasterQuery party = null;

            var sent = Serve(HttpStatusCode.OK, "{\"data\":{\"partydetails\":{\"__typename\":\"Individual\",\"id\":42,\"firstName\":\"Ann\"},\"options\":{\"matterOptions\":{\"canShowDocuments\":true}}}}",
                () => GraphClient.Instance.Query(new PartyDetailsQuery(42), r => party = r, _ => { }));

            // The sent query asks for the type name and has a branch for each union member.
            Assert.Contains("partydetails (nameId: 42){ __typename ... on Individual", sent);
            Assert.Equal("Ann", party.Individual.FirstName);
            Assert.Equal(42, party.PartyDetails.Id);
            // Only the member named by __typename is filled; the other one stays null.
            Assert.Null(party.Organisation);
            Assert.True(party.Options.MatterOptions.CanShowDocuments);
        }

        /// <summary>
        /// Answers the one request the call makes with the given status and body; returns the
        /// request body.
        /// </summary>
        private static string Serve(HttpStatusCode status, string reply, Func<Task> call)
        {
            // Binding to port 0 lets the OS pick a free port; the probe is stopped at once so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The current URL is saved so that the finally block can restore it for later tests.
            var serverUrl = GraphClient.Instance.GetAccessUrl();
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                GraphClient.Instance.UpdateUrl($"http://127.0.0.1:{port}");

                // The listener runs on a worker task, so it can wait for the request while this
                // thread makes the call.
                var served = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    var request = new StreamReader(context.Request.InputStream).ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.StatusCode = (int)status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                    return request;
                });

                try
                {
                    call().Wait();
                    // If no request arrives within ten seconds the result is null, so asserts on
                    // the sent text then fail.
                    return served.Wait(TimeSpan.FromSeconds(10)) ? served.Result : null;
                }
                finally
                {
                    GraphClient.Instance.UpdateUrl(serverUrl);
                }
            }
        }
    }
}
