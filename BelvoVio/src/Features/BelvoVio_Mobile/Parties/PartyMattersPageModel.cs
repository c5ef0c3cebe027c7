/*
 * Page model for the party matters tab. It meets the IViewModelWithCfg contract for
 * PartyDetailsCfg, so it can be configured like the other party tabs. It keeps none of the
 * configuration and passes null for both base constructor arguments.
 */
using Autofac;
using BelvoVio.Component;
using BelvoVio.Features.Navigation;
using BelvoVio.Features.Navigation.Pages;
using BelvoVio.GraphQL.Client.Models.Party;
using BelvoVio.GraphQL.App;
using Xamarin.Forms;
using BelvoVio.Features.BelvoVio_Mobile.Matters;
using MelnoMex.Common.Client;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using BelvoVio.Controls;
using BelvoVio.Features.BelvoVio_Mobile.Notes;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using MelnoMex.Interfaces.Client.Events;
using System.Reactive.Linq;
using System.Reactive.Disposables;

namespace BelvoVio.Features.BelvoVio_Mobile.Parties
{
	public class PartyMattersPageModel : RxnPageModel, IViewModelWithCfg<PartyDetailsCfg>
	{
		/// <summary>
		/// The constructor takes no parameters, so the container needs no other registrations to
		/// build this model.
		/// </summary>
		public PartyMattersPageModel() : base(null, null)
		{
		}

		public void Configure(PartyDetailsCfg cfg)
		{
			
		}
	}
}
