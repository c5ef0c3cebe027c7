/*
 * Builds the app's feature controllers on one shared background scheduler and gathers their errors
 * into a single observable. Each controller that takes an error callback gets OnErrorAction, which
 * pushes the failed GraphResult onto ErrorChannel. One subscriber there therefore sees failures
 * from matters, firms, parties, timesheets, leads and users alike. Settings is built from the
 * configuration provider before User, because the user controller takes both. CancelQuery looks
 * queries up by Guid in a private map of cancellation sources.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using BelvoVio.GraphQL.Client;
using BelvoVio.GraphQL.Client.Commands;
using BelvoVio.GraphQL.Client.Query.Generic;
using MelnoMex.BelvoVio.Domain;
using BelvoVio.GraphQL.Settings;

namespace BelvoVio.GraphQL.App
{
    public class AppController
    {
        public MatterController Matter { get; set; }
        public PartyController Party { get; set; }
        public TimesheetController Timesheet { get; set; }
        public UserController User { get; set; }
        public FirmController Firm { get; set; }
        public SettingsProvider Settings { get; set; }
        public LeadController Lead { get; set; }

        /// <summary>
        /// Shared error stream: it emits every GraphResult that any controller passes to
        /// OnErrorAction, in the order they arrive.
        /// </summary>
        public Subject<GraphResult<IGraphObject>> ErrorChannel { get; set; }

        private Dictionary<Guid, CancellationTokenSource> CancellationTokenSources { get; set; }

        public AppController(ConfigurationProvider configProvider)
        {
            ErrorChannel = new Subject<GraphResult<IGraphObject>>();
            CancellationTokenSources = new Dictionary<Guid, CancellationTokenSource>();

            var scheduler = RxRvApp.BackgroundScheduler;
            Matter = new MatterController(scheduler, OnErrorAction);
            Firm = new FirmController(scheduler, OnErrorAction);
            Party = new PartyController(scheduler, OnErrorAction);
            Timesheet = new TimesheetController(scheduler, OnErrorAction);
	        Lead = new LeadController(scheduler, OnErrorAction);
            Settings = new SettingsProvider(scheduler, configProvider);
            User = new UserController(scheduler, OnErrorAction, configProvider, Settings);
        }

        private void OnErrorAction(GraphResult<IGraphObject> error)
        {
            ErrorChannel.OnNext(error);
        }


        /// <summary>
        /// Returns at once for an unknown id; otherwise removes the id's entry from the map, and
        /// any exception from that removal is swallowed.
        /// </summary>
        public void CancelQuery(Guid queryId)
        {
            if (!CancellationTokenSources.ContainsKey(queryId)) return;

            try
            {
                CancellationTokenSources.Remove(queryId);
            }
            catch (Exception)
            {

            }
        }
    }
}
