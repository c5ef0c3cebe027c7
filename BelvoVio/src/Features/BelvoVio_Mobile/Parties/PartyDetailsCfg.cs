/*
 * Carries the party name id and summary that PartyContactsPageModel.Configure copies into its
 * NameId and Party before Show runs.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Common.Client.Reactions.Commanding;
using BelvoVio.Controls;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.Client.Query.Result;
using Xamarin.Forms;
using BelvoVio.Features.Composition;
using System.Linq.Expressions;
using BelvoVio.Features.Timesheet.Timeslip;
using BelvoVio.Features.Timesheet.PhoneCallTimer;
using BelvoVio.Features.Timesheet;


namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
    public class PartyDetailsCfg : PropertiesBasedCfg
    {
        /// <summary>
        /// Zero leaves the contacts page without a data subscription.
        /// </summary>
        public int NameId { get; set; }

        public PartySummary Summary { get; set; }
    }
}
